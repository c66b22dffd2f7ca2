/* Stand-in for the native battery model library (BatterySimulation.dll): a lumped battery model.
 * State of charge by coulomb counting, open-circuit voltage from a per-cell-type SOC curve,
 * terminal voltage with the internal resistance, temperature from I^2*R heating against ambient. */
#include <stdint.h>
#include <stdbool.h>

typedef struct {
    double current;             /* A, positive charges */
    double ambient_temperature; /* degC */
} inputs_t;

typedef struct {
    int32_t time_ms;
    int32_t capacity_en;
    double capacity_mah;        /* one cell */
    int32_t parallel;
    int32_t series;
    double initial_temperature;
    double initial_soc;         /* percent */
    int32_t type;
    int32_t internal_resistance_en;
    double internal_resistance; /* ohm, whole battery */
    double soh;                 /* percent */
    inputs_t inputs;
} data_t;

#define CELL_TYPES 4
#define CURVE_POINTS 6

/* Cell types: 0 Li-ion (NMC), 1 LiFePO4, 2 lead-acid, 3 NiMH. */
static const double ocv_curve[CELL_TYPES][CURVE_POINTS] = {
    { 3.00, 3.55, 3.68, 3.80, 3.98, 4.20 },
    { 2.50, 3.20, 3.27, 3.30, 3.34, 3.60 },
    { 1.75, 1.93, 1.98, 2.03, 2.08, 2.15 },
    { 1.00, 1.20, 1.24, 1.27, 1.31, 1.45 },
};
static const double cell_capacity_mah[CELL_TYPES] = { 2500, 1500, 7000, 2000 };
static const double cell_resistance[CELL_TYPES] = { 0.050, 0.030, 0.020, 0.040 }; /* ohm at 25 degC */
#define CELL_HEAT_CAPACITY 45.0   /* J/K */
#define CELL_HEAT_TRANSFER 0.05   /* W/K to ambient */

static double soc, temperature, capacity_ah, resistance;
static bool initialised;

static double ocv_cell(int type, double s)
{
    double x = s * (CURVE_POINTS - 1);
    int i = (int)x;
    if (i >= CURVE_POINTS - 1)
        return ocv_curve[type][CURVE_POINTS - 1];
    return ocv_curve[type][i] + (x - i) * (ocv_curve[type][i + 1] - ocv_curve[type][i]);
}

static double battery_resistance(const data_t *d)
{
    double r = d->internal_resistance_en ? d->internal_resistance
                                         : cell_resistance[d->type] * d->series / d->parallel * (2.0 - d->soh / 100.0);
    double f = 1.0 + 0.01 * (25.0 - temperature); /* higher when cold */
    return r * (f < 0.5 ? 0.5 : f);
}

static void fill_results(const data_t *d, double *results)
{
    resistance = battery_resistance(d);
    results[0] = soc;
    results[1] = ocv_cell(d->type, soc) * d->series + d->inputs.current * resistance;
    if (results[1] < 0)
        results[1] = 0;
    results[2] = temperature;
    results[3] = resistance;
}

bool battery_simulation_calculate(bool init, data_t *data, double *results)
{
    if (!data || !results)
        return false;
    if (init) {
        initialised = false;
        if (data->time_ms <= 0 || data->parallel <= 0 || data->series <= 0 || data->type < 0 || data->type >= CELL_TYPES
            || (data->capacity_en && data->capacity_mah <= 0) || (data->internal_resistance_en && data->internal_resistance < 0)
            || data->initial_soc < 0 || data->initial_soc > 100 || data->soh <= 0 || data->soh > 100)
            return false;
        capacity_ah = (data->capacity_en ? data->capacity_mah : cell_capacity_mah[data->type]) / 1000.0
                      * data->parallel * data->soh / 100.0;
        soc = data->initial_soc / 100.0;
        temperature = data->initial_temperature;
        initialised = true;
        fill_results(data, results);
        return true;
    }
    if (!initialised)
        return false;

    double dt = data->time_ms / 1000.0;
    int cells = data->series * data->parallel;
    double i = data->inputs.current;

    soc += i * dt / 3600.0 / capacity_ah;
    if (soc < 0)
        soc = 0;
    if (soc > 1)
        soc = 1;
    temperature += (i * i * resistance - CELL_HEAT_TRANSFER * cells * (temperature - data->inputs.ambient_temperature))
                   * dt / (CELL_HEAT_CAPACITY * cells);
    fill_results(data, results);
    return true;
}
