/* Stand-in for FlashMagicExtFlash.dll, the native flash-programming library that the
 * FlashMagicExtFlashNET wrapper imports. No target board is reachable here, so one target is
 * simulated in memory for the life of the process: the device picked with select_device (or in the
 * connect options) sets its flash size, block and page layout, EEPROM size and signature, and its
 * flash starts erased (0xFF). Every _fm_ export does its job on that state: Intel HEX files are
 * parsed and written, flash is erased, programmed (bits can only be cleared), verified and read,
 * and CRC/MISR are computed over the stored bytes.
 *
 * Enum values and struct layouts match the wrapper's C# declarations. Each export returns a
 * pointer to a static packed RESULTS block. Block and page lists end with -1; the value
 * ERASE_DEVICE (0xFFFF) stands for the whole device. The simulated boot ROM keeps its version
 * (major, minor) in its first two bytes. After a reset the device runs its user code and answers
 * connect again only after start_bootloader or with the DTR/RTS hardware configuration.
 * Simulated timings: a block erase needs 100 ms of long timeout and the target answers autobaud
 * after 20 ms. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

enum { FM_OK, FM_OK_BLANK, FM_OK_NOTBLANK, ERROR_GENERIC, ERROR_NOT_CONNECTED, ERROR_NO_DEVICE,
       ERROR_FILE, ERROR_HEX_FORMAT, ERROR_ADDRESS, ERROR_VERIFY, ERROR_PASSWORD, ERROR_CANCELLED,
       ERROR_TIMEOUT, ERROR_PROTECTED, ERROR_NOT_SUPPORTED, ERROR_PARAMETER, ERROR_AUTOBAUD };
enum { ST_ERASING, ST_PROGRAMMING, ST_VERIFYING, ST_READING };
enum { ERASE_BLOCKS = 0, ERASE_FLASH_MAGIC = 1, ERASE_DEVICE = 0xFFFF };
enum { FINISH_NONE = 0, FINISH_RESET = 1 };
enum { OPT_ERASE_BLOCKS_USED = 1, OPT_ERASE_DEVICE = 2, OPT_VERIFY = 4 };
enum { RESET_RESET = 0, RESET_EXECUTE = 1 };
enum { RESETOPT_THUMB = 1 };
enum { DEBUG_NONE = 0, DEBUG_TRACE = 1, DEBUG_TRACE_DETAILED = 2 };
enum { IF_NONE = 0 };
enum { HW_NONE = 0, HW_DTR_RTS = 1 };

#pragma pack(push, 1)
typedef struct { int32_t result; uint8_t data[128]; char details[400]; } RESULTS;
#pragma pack(pop)

typedef struct {
    int32_t selecteddevice;
    uint32_t flashbank;
    char comport[32];
    int32_t baudrate;
    int32_t hwconfig;
    int32_t interfacetype;
} COMOPTIONS;

typedef struct { uint32_t address; uint32_t value; int32_t length; } PRODUCTIONTASK;

typedef int32_t (*PROGRESSFUNC)(int32_t status, uint32_t value, uint32_t value2, void *param);

typedef struct {
    const char *name;
    uint32_t signature;
    uint32_t flashkb, eeprom;
    int banks, cortex;
} DEVICE;

/* Indexed by the Devices enum value. */
static const DEVICE devices[] = {
    { 0 },
    { "LPC2114", 0x0101FF12, 128, 0, 1, 0 }, { "LPC2124", 0x0101FF13, 256, 0, 1, 0 },
    { "LPC2129", 0x0201FF13, 256, 0, 1, 0 }, { "LPC2131", 0x0002FF01, 32, 0, 1, 0 },
    { "LPC2132", 0x0002FF11, 64, 0, 1, 0 },  { "LPC2134", 0x0002FF12, 128, 0, 1, 0 },
    { "LPC2136", 0x0002FF23, 256, 0, 1, 0 }, { "LPC2138", 0x0002FF25, 512, 0, 1, 0 },
    { "LPC2141", 0x0402FF01, 32, 0, 1, 0 },  { "LPC2142", 0x0402FF11, 64, 0, 1, 0 },
    { "LPC2144", 0x0402FF12, 128, 0, 1, 0 }, { "LPC2146", 0x0402FF23, 256, 0, 1, 0 },
    { "LPC2148", 0x0402FF25, 512, 0, 1, 0 }, { "LPC2194", 0x0301FF13, 256, 0, 1, 0 },
    { "LPC2301", 0x1600F701, 32, 0, 1, 0 },  { "LPC2311", 0x1600F711, 128, 0, 1, 0 },
    { "LPC1347", 0x08020543, 64, 4096, 1, 1 }, { "LPC1768", 0x26013F37, 512, 0, 1, 1 },
    { "LPC4357", 0xA001CA30, 512, 16384, 2, 1 },
};
#define NDEVICES ((int)(sizeof devices / sizeof devices[0]))
#define PAGE 256u
#define EEPAGE 64u
#define BOOTROM 8192u

static RESULTS res;
static const char *op = "";

static struct {
    int connected, device, running, softice, configprot, pwlen, rawopen, debug;
    uint32_t bank, shorttimeout, longtimeout, abread, abwrite, config;
    int abretries;
    uint8_t *flash, *eeprom;
    uint8_t sec[96], addl[3], eesec[96], status, clocks, pw[64], bootrom[BOOTROM];
    uint16_t bootvec;
    uint8_t rx[4096];
    uint32_t rxlen;
    FILE *trace;
} t = { .shorttimeout = 1000, .longtimeout = 10000, .abread = 500, .abwrite = 500, .abretries = 3 };

/* ---- result helpers ---- */

static void begin(const char *name) { memset(&res, 0, sizeof res); op = name; }

static int fail(int code, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    res.result = code;
    vsnprintf(res.details, sizeof res.details, fmt, ap);
    va_end(ap);
    return code;
}

static RESULTS *out(void)
{
    if (t.trace) {
        if (t.debug == DEBUG_TRACE_DETAILED)
            fprintf(t.trace, "%s: %d %s\n", op, res.result, res.details);
        else
            fprintf(t.trace, "%s: %d\n", op, res.result);
        fflush(t.trace);
    }
    return &res;
}

static void put32(uint32_t v) { res.data[0] = v >> 24; res.data[1] = v >> 16; res.data[2] = v >> 8; res.data[3] = v; }

#define TRY(x) do { if ((x) != FM_OK) return out(); } while (0)

/* ---- target layout ---- */

static const DEVICE *dev(void) { return &devices[t.device]; }
static uint32_t flashsize(void) { return dev()->flashkb * 1024; }
static uint8_t *bankmem(void) { return t.flash + t.bank * flashsize(); }
static uint32_t nblocks(void) { uint32_t s = flashsize(); return s <= 65536 ? s / 4096 : 16 + (s - 65536) / 32768; }
static uint32_t blockstart(uint32_t b) { return b < 16 ? b * 4096 : 65536 + (b - 16) * 32768; }
static uint32_t blocksize(uint32_t b) { return b < 16 ? 4096 : 32768; }

static int need_link(void)
{
    if (!t.connected)
        return fail(ERROR_NOT_CONNECTED, "Not connected to the device (%s)", op);
    return FM_OK;
}

static int need_device(void)
{
    if (need_link()) return res.result;
    if (!t.device)
        return fail(ERROR_NO_DEVICE, "No device selected");
    return FM_OK;
}

static int need_eeprom(void)
{
    if (need_device()) return res.result;
    if (!dev()->eeprom)
        return fail(ERROR_NOT_SUPPORTED, "%s has no EEPROM", dev()->name);
    return FM_OK;
}

static int need_range(uint32_t start, uint32_t end, uint32_t size)
{
    if (start > end || end >= size)
        return fail(ERROR_ADDRESS, "Range 0x%X-0x%X is outside the device (size 0x%X)", start, end, size);
    return FM_OK;
}

static int progress(PROGRESSFUNC p, void *param, int status, uint32_t value, uint32_t value2)
{
    if (p && p(status, value, value2, param) == 0)
        return fail(ERROR_CANCELLED, "Operation cancelled");
    return FM_OK;
}

static void choose_device(int d, uint32_t bank)
{
    if (d != t.device) {
        t.device = d;
        free(t.flash);
        free(t.eeprom);
        t.flash = malloc(flashsize() * dev()->banks);
        memset(t.flash, 0xFF, flashsize() * dev()->banks);
        t.eeprom = malloc(dev()->eeprom + 1);
        memset(t.eeprom, 0xFF, dev()->eeprom + 1);
        memset(t.sec, 0, sizeof t.sec);
        memset(t.addl, 0, sizeof t.addl);
        memset(t.eesec, 0, sizeof t.eesec);
        memset(t.bootrom, 0xFF, BOOTROM);
        t.bootrom[0] = 4;
        t.bootrom[1] = 3;
        t.bootvec = 0xFFFF;
        t.status = 0xFF;
        t.clocks = 0;
        t.config = 0xFFFFFFFF;
        t.configprot = 0;
        t.pwlen = 0;
        t.softice = 0;
    }
    t.bank = bank;
}

static int erase_block(uint32_t b)
{
    if (b >= nblocks())
        return fail(ERROR_ADDRESS, "Block %u does not exist on %s", b, dev()->name);
    if (t.longtimeout < 100)
        return fail(ERROR_TIMEOUT, "Timeout erasing block %u", b);
    memset(bankmem() + blockstart(b), 0xFF, blocksize(b));
    return FM_OK;
}

/* ---- Intel HEX ---- */

typedef struct { uint8_t *data, *used; uint32_t size; } IMAGE;

static void image_init(IMAGE *im, uint32_t size)
{
    im->size = size;
    im->data = malloc(size);
    im->used = calloc(size, 1);
    memset(im->data, 0xFF, size);
}

static void image_free(IMAGE *im) { free(im->data); free(im->used); }

static int hexbyte(const char *s, uint8_t *v)
{
    unsigned x;
    if (sscanf(s, "%2x", &x) != 1) return 0;
    *v = x;
    return 1;
}

static int load_hex(IMAGE *im, const char *path)
{
    FILE *f;
    char line[600];
    int lineno = 0, count = 0;
    uint32_t base = 0;
    if (!path || !*path || !(f = fopen(path, "r")))
        return fail(ERROR_FILE, "Cannot open file '%s'", path ? path : "");
    while (fgets(line, sizeof line, f)) {
        uint8_t rec[300], sum = 0;
        size_t len = strcspn(line, "\r\n"), n, i;
        lineno++;
        if (len == 0) continue;
        if (line[0] != ':' || len < 11 || (len - 1) % 2) goto bad;
        n = (len - 1) / 2;
        for (i = 0; i < n; i++) {
            if (!hexbyte(line + 1 + 2 * i, &rec[i])) goto bad;
            sum += rec[i];
        }
        if (sum != 0 || rec[0] + 5u != n) goto bad;
        if (rec[3] == 0) {
            uint32_t addr = base + (rec[1] << 8 | rec[2]);
            for (i = 0; i < rec[0]; i++) {
                if (addr + i >= im->size) {
                    fclose(f);
                    return fail(ERROR_ADDRESS, "Address 0x%X in '%s' is outside the device", addr + i, path);
                }
                im->data[addr + i] = rec[4 + i];
                im->used[addr + i] = 1;
            }
            count += rec[0];
        } else if (rec[3] == 1) {
            fclose(f);
            if (!count) return fail(ERROR_HEX_FORMAT, "No data in '%s'", path);
            return FM_OK;
        } else if (rec[3] == 2 && rec[0] == 2) {
            base = (rec[4] << 8 | rec[5]) << 4;
        } else if (rec[3] == 4 && rec[0] == 2) {
            base = (uint32_t)(rec[4] << 8 | rec[5]) << 16;
        } else if (rec[3] != 3 && rec[3] != 5) {
            goto bad;
        }
    }
    fclose(f);
    return fail(ERROR_HEX_FORMAT, "Missing end of file record in '%s'", path);
bad:
    fclose(f);
    return fail(ERROR_HEX_FORMAT, "Malformed Intel HEX record in '%s' at line %d", path, lineno);
}

/* Loads a list of files separated by ';'. */
static int load_files(IMAGE *im, const char *paths)
{
    char buf[1024], *p, *save = NULL;
    snprintf(buf, sizeof buf, "%s", paths ? paths : "");
    if (!*buf) return load_hex(im, buf);
    for (p = strtok_r(buf, ";", &save); p; p = strtok_r(NULL, ";", &save))
        if (load_hex(im, p)) return res.result;
    return FM_OK;
}

static void hexline(FILE *f, uint8_t n, uint16_t addr, uint8_t type, const uint8_t *d)
{
    uint8_t sum = n + (addr >> 8) + addr + type;
    fprintf(f, ":%02X%04X%02X", n, addr, type);
    for (int i = 0; i < n; i++) { fprintf(f, "%02X", d[i]); sum += d[i]; }
    fprintf(f, "%02X\n", (uint8_t)-sum);
}

static int run_jit(const char *cmd, const char *options)
{
    char line[1024];
    if (!cmd || !*cmd) return FM_OK;
    snprintf(line, sizeof line, "%s %s", cmd, options ? options : "");
    if (system(line) != 0)
        return fail(ERROR_GENERIC, "Just In Time command failed: %s", line);
    return FM_OK;
}

/* ---- checksums ---- */

static uint32_t crc32(const uint8_t *p, uint32_t n)
{
    uint32_t c = 0xFFFFFFFF;
    while (n--) {
        c ^= *p++;
        for (int k = 0; k < 8; k++) c = c >> 1 ^ (0xEDB88320 & -(c & 1));
    }
    return ~c;
}

/* 128-bit signature register, polynomial x^128 + x^29 + x^27 + x^2 + 1, fed one 16-byte line per step. */
static void misr(const uint8_t *p, uint32_t n, uint8_t *sig)
{
    uint32_t s[4] = { 0 }, w;
    for (uint32_t a = 0; a < n; a += 16) {
        uint32_t top = s[3] >> 31;
        s[3] = s[3] << 1 | s[2] >> 31;
        s[2] = s[2] << 1 | s[1] >> 31;
        s[1] = s[1] << 1 | s[0] >> 31;
        s[0] = s[0] << 1;
        if (top) s[0] ^= 1u << 29 | 1u << 27 | 1u << 2 | 1u;
        for (int i = 0; i < 4; i++) {
            memcpy(&w, p + a + 4 * i, 4);
            s[i] ^= w;
        }
    }
    memcpy(sig, s, 16);
}

/* Word holding the vector table checksum: vector 5 on ARM7, vector 7 on Cortex-M. */
static uint32_t checksum_loc(void) { return dev()->cortex ? 0x1C : 0x14; }

static void set_checksum(IMAGE *im)
{
    uint32_t loc = checksum_loc(), sum = 0, w;
    for (uint32_t a = 0; a < loc + 4; a += 4)
        if (a != loc) { memcpy(&w, im->data + a, 4); sum += w; }
    if (!dev()->cortex) { memcpy(&w, im->data + 0x18, 4); sum += w; memcpy(&w, im->data + 0x1C, 4); sum += w; }
    sum = -sum;
    memcpy(im->data + loc, &sum, 4);
    memset(im->used + loc, 1, 4);
}

/* ---- shared jobs ---- */

static int write_image(IMAGE *im, uint8_t *mem, PROGRESSFUNC p, void *param)
{
    uint32_t total = 0, done = 0;
    for (uint32_t a = 0; a < im->size; a++) total += im->used[a];
    for (uint32_t a = 0; a < im->size; a++) {
        if (!im->used[a]) continue;
        mem[a] &= im->data[a];
        if (++done % 4096 == 0 || done == total)
            if (progress(p, param, ST_PROGRAMMING, done, total)) return res.result;
    }
    return FM_OK;
}

static int compare_image(IMAGE *im, const uint8_t *mem, uint32_t skip, PROGRESSFUNC p, void *param)
{
    uint32_t total = 0, done = 0;
    for (uint32_t a = 0; a < im->size; a++) total += im->used[a];
    for (uint32_t a = 0; a < im->size; a++) {
        if (!im->used[a]) continue;
        if (!(a >= skip && a < skip + 4) && mem[a] != im->data[a])
            return fail(ERROR_VERIFY, "Verify failed at address 0x%X: read 0x%02X, expected 0x%02X", a, mem[a], im->data[a]);
        if (++done % 4096 == 0 || done == total)
            if (progress(p, param, ST_VERIFYING, done, total)) return res.result;
    }
    return FM_OK;
}

static int program(const char *path, int32_t checksums, int32_t fill, uint8_t fillbyte, int32_t protectisp,
                   const char *jitcmd, const char *jitoptions, int32_t ntasks, const PRODUCTIONTASK *tasks,
                   int32_t finishopt, int32_t options, PROGRESSFUNC p, void *param)
{
    IMAGE im;
    uint32_t b;
    int e;
    if (need_device() || run_jit(jitcmd, jitoptions)) return res.result;
    image_init(&im, flashsize());
    if ((e = load_files(&im, path))) goto done;
    for (int i = 0; i < ntasks; i++) {
        const PRODUCTIONTASK *k = &tasks[i];
        if (k->length < 1 || k->length > 4) { e = fail(ERROR_PARAMETER, "Production task %d: length %d", i, k->length); goto done; }
        if ((e = need_range(k->address, k->address + k->length - 1, im.size))) goto done;
        for (int j = 0; j < k->length; j++) {
            im.data[k->address + j] = k->value >> (8 * j);
            im.used[k->address + j] = 1;
        }
    }
    if (fill)
        for (b = 0; b < nblocks(); b++)
            if (memchr(im.used + blockstart(b), 1, blocksize(b)))
                for (uint32_t a = blockstart(b); a < blockstart(b) + blocksize(b); a++)
                    if (!im.used[a]) { im.data[a] = fillbyte; im.used[a] = 1; }
    if (checksums && memchr(im.used, 1, 0x20))
        set_checksum(&im);
    for (b = 0; b < nblocks(); b++) {
        if ((options & OPT_ERASE_DEVICE) || ((options & OPT_ERASE_BLOCKS_USED) && memchr(im.used + blockstart(b), 1, blocksize(b)))) {
            if ((e = erase_block(b)) || (e = progress(p, param, ST_ERASING, b + 1, nblocks()))) goto done;
        }
    }
    if ((e = write_image(&im, bankmem(), p, param))) goto done;
    if ((options & OPT_VERIFY) && (e = compare_image(&im, bankmem(), 0xFFFFFFFF, p, param))) goto done;
    if (protectisp) t.sec[0] = 1;
    if (finishopt == FINISH_RESET) { t.running = 1; t.connected = 0; }
done:
    image_free(&im);
    return e;
}

static int erase_list(const int32_t *list, uint32_t count, uint32_t unit, uint8_t *mem, PROGRESSFUNC p, void *param)
{
    uint32_t n = 0, i;
    while (list && list[n] != -1) n++;
    for (i = 0; i < n; i++) {
        if ((uint32_t)list[i] >= count)
            return fail(ERROR_ADDRESS, "Page %d does not exist on %s", list[i], dev()->name);
        memset(mem + list[i] * unit, 0xFF, unit);
        if (progress(p, param, ST_ERASING, i + 1, n)) return res.result;
    }
    return FM_OK;
}

/* ---- exports ---- */

EXPORT RESULTS *_fm_version(void) { begin("fm_version"); snprintf(res.details, sizeof res.details, "1.00"); return out(); }

EXPORT RESULTS *_fm_longversion(void)
{
    begin("fm_longversion");
    snprintf(res.details, sizeof res.details, "1.00.0 (simulated target, Intel HEX)");
    return out();
}

EXPORT RESULTS *_fm_connect(COMOPTIONS *o, int32_t size)
{
    begin("fm_connect");
    if (!o || size != (int32_t)sizeof(COMOPTIONS))
        return fail(ERROR_PARAMETER, "Options size %d, expected %d", size, (int)sizeof(COMOPTIONS)), out();
    if (o->interfacetype == IF_NONE && (!o->comport[0] || o->baudrate <= 0))
        return fail(ERROR_PARAMETER, "No serial port or baud rate given"), out();
    if (o->selecteddevice < 0 || o->selecteddevice >= NDEVICES)
        return fail(ERROR_NO_DEVICE, "Unknown device %d", o->selecteddevice), out();
    if (o->selecteddevice && o->flashbank >= (uint32_t)devices[o->selecteddevice].banks)
        return fail(ERROR_PARAMETER, "Flash bank %u does not exist", o->flashbank), out();
    /* A device running its user code only answers once DTR/RTS have reset it into ISP. */
    if (t.abread < 20 || (t.running && o->hwconfig != HW_DTR_RTS))
        return fail(ERROR_AUTOBAUD, "No answer from the device after %d attempts", t.abretries), out();
    if (o->selecteddevice) choose_device(o->selecteddevice, o->flashbank);
    t.connected = 1;
    t.running = 0;
    put32(t.device ? dev()->signature : 0);
    return out();
}

EXPORT RESULTS *_fm_disconnect(void) { begin("fm_disconnect"); t.connected = 0; return out(); }

EXPORT RESULTS *_fm_select_device(int32_t device, uint32_t flashbank)
{
    begin("fm_select_device");
    if (device <= 0 || device >= NDEVICES)
        return fail(ERROR_NO_DEVICE, "Unknown device %d", device), out();
    if (flashbank >= (uint32_t)devices[device].banks)
        return fail(ERROR_PARAMETER, "Flash bank %u does not exist on %s", flashbank, devices[device].name), out();
    choose_device(device, flashbank);
    return out();
}

EXPORT RESULTS *_fm_read_signature(void)
{
    begin("fm_read_signature");
    TRY(need_device());
    snprintf(res.details, sizeof res.details, "0x%08X", dev()->signature);
    return out();
}

EXPORT RESULTS *_fm_erase(int32_t mode, const int32_t *blocks, int32_t protectisp, PROGRESSFUNC p, void *param, const char *path)
{
    begin("fm_erase");
    TRY(need_device());
    if (mode == ERASE_DEVICE) {
        for (uint32_t b = 0; b < nblocks(); b++) {
            TRY(erase_block(b));
            TRY(progress(p, param, ST_ERASING, b + 1, nblocks()));
        }
        memset(t.sec, 0, sizeof t.sec);
        memset(t.addl, 0, sizeof t.addl);
        t.clocks = 0;
    } else if (mode == ERASE_BLOCKS) {
        uint32_t n = 0;
        while (blocks && blocks[n] != -1) n++;
        for (uint32_t i = 0; i < n; i++) {
            TRY(erase_block((uint32_t)blocks[i]));
            TRY(progress(p, param, ST_ERASING, i + 1, n));
        }
    } else if (mode == ERASE_FLASH_MAGIC) {
        IMAGE im;
        int e = FM_OK;
        image_init(&im, flashsize());
        if (!(e = load_hex(&im, path)))
            for (uint32_t b = 0; b < nblocks() && !e; b++)
                if (memchr(im.used + blockstart(b), 1, blocksize(b)))
                    if (!(e = erase_block(b))) e = progress(p, param, ST_ERASING, b + 1, nblocks());
        image_free(&im);
        TRY(e);
    } else {
        return fail(ERROR_PARAMETER, "Unknown erase mode %d", mode), out();
    }
    if (protectisp) t.sec[0] = 1;
    return out();
}

EXPORT RESULTS *_fm_program(const char *path, int32_t checksums, int32_t fill, uint8_t fillbyte, int32_t protectisp,
                            const char *jitcmd, const char *jitoptions, int32_t jittimeout, int32_t finishopt,
                            int32_t options, PROGRESSFUNC p, void *param)
{
    begin("fm_program");
    program(path, checksums, fill, fillbyte, protectisp, jitcmd, jitoptions, 0, NULL, finishopt, options, p, param);
    return out();
}

EXPORT RESULTS *_fm_program2(const char *path, int32_t checksums, int32_t fill, uint8_t fillbyte, int32_t protectisp,
                             int32_t ntasks, const PRODUCTIONTASK *tasks, int32_t finishopt, int32_t options,
                             PROGRESSFUNC p, void *param)
{
    begin("fm_program2");
    program(path, checksums, fill, fillbyte, protectisp, NULL, NULL, tasks ? ntasks : 0, tasks, finishopt, options, p, param);
    return out();
}

EXPORT RESULTS *_fm_verify(const char *path, int32_t ignorechecksumlocs, PROGRESSFUNC p, void *param)
{
    IMAGE im;
    begin("fm_verify");
    TRY(need_device());
    image_init(&im, flashsize());
    if (!load_files(&im, path))
        compare_image(&im, bankmem(), ignorechecksumlocs ? checksum_loc() : 0xFFFFFFFF, p, param);
    image_free(&im);
    return out();
}

static RESULTS *read_bits(const char *name, const uint8_t *bits, int n, int eeprom)
{
    begin(name);
    TRY(eeprom ? need_eeprom() : need_device());
    memcpy(res.data, bits, n);
    return out();
}

static RESULTS *program_bits(const char *name, uint8_t *bits, const int32_t *in, int n, int eeprom)
{
    begin(name);
    TRY(eeprom ? need_eeprom() : need_device());
    if (!in) return fail(ERROR_PARAMETER, "No bits given"), out();
    for (int i = 0; i < n; i++)
        if (in[i]) bits[i] = 1;
    return out();
}

EXPORT RESULTS *_fm_read_security_bits(void) { return read_bits("fm_read_security_bits", t.sec, 96, 0); }
EXPORT RESULTS *_fm_program_security_bits(const int32_t *bits) { return program_bits("fm_program_security_bits", t.sec, bits, 96, 0); }
EXPORT RESULTS *_fm_read_addl_security_bits(void) { return read_bits("fm_read_addl_security_bits", t.addl, 3, 0); }
EXPORT RESULTS *_fm_program_addl_security_bits(const int32_t *bits) { return program_bits("fm_program_addl_security_bits", t.addl, bits, 3, 0); }
EXPORT RESULTS *_fm_read_eeprom_security_bits(void) { return read_bits("fm_read_eeprom_security_bits", t.eesec, 96, 1); }
EXPORT RESULTS *_fm_program_eeprom_security_bits(const int32_t *bits) { return program_bits("fm_program_eeprom_security_bits", t.eesec, bits, 96, 1); }

EXPORT RESULTS *_fm_erase_addl_security_bits(void)
{
    begin("fm_erase_addl_security_bits");
    TRY(need_device());
    memset(t.addl, 0, sizeof t.addl);
    return out();
}

EXPORT RESULTS *_fm_blank_check(uint32_t start, uint32_t end)
{
    begin("fm_blank_check");
    TRY(need_device());
    TRY(need_range(start, end, flashsize()));
    res.result = FM_OK_BLANK;
    for (uint32_t a = start; a <= end; a++)
        if (bankmem()[a] != 0xFF) {
            res.result = FM_OK_NOTBLANK;
            res.data[0] = a >> 16;
            res.data[1] = a >> 8;
            res.data[2] = a;
            snprintf(res.details, sizeof res.details, "Not blank at 0x%X", a);
            break;
        }
    return out();
}

EXPORT RESULTS *_fm_read_data(uint32_t start, uint32_t end, const char *path, PROGRESSFUNC p, void *param)
{
    FILE *f;
    uint32_t upper = 0xFFFFFFFF;
    begin("fm_read_data");
    TRY(need_device());
    TRY(need_range(start, end, flashsize()));
    if (!path || !(f = fopen(path, "w")))
        return fail(ERROR_FILE, "Cannot create file '%s'", path ? path : ""), out();
    for (uint32_t a = start; a <= end;) {
        uint32_t n = end - a + 1 < 16 ? end - a + 1 : 16;
        if (n > 0x10000 - (a & 0xFFFF)) n = 0x10000 - (a & 0xFFFF);
        if (a >> 16 != upper) {
            uint8_t u[2] = { a >> 24, a >> 16 };
            upper = a >> 16;
            hexline(f, 2, 0, 4, u);
        }
        hexline(f, n, a & 0xFFFF, 0, bankmem() + a);
        a += n;
        if ((a - start) % 4096 == 0 || a > end)
            if (progress(p, param, ST_READING, a - start, end - start + 1)) break;
    }
    hexline(f, 0, 0, 1, NULL);
    fclose(f);
    return out();
}

EXPORT RESULTS *_fm_read_data_to_buffer(uint32_t start, uint32_t end, uint8_t *buffer, PROGRESSFUNC p, void *param)
{
    begin("fm_read_data_to_buffer");
    TRY(need_device());
    TRY(need_range(start, end, flashsize()));
    memcpy(buffer, bankmem() + start, end - start + 1);
    TRY(progress(p, param, ST_READING, end - start + 1, end - start + 1));
    return out();
}

EXPORT RESULTS *_fm_read_boot_vector_status_byte(void)
{
    begin("fm_read_boot_vector_status_byte");
    TRY(need_device());
    res.data[0] = t.bootvec >> 8;
    res.data[1] = t.bootvec;
    res.data[2] = t.status;
    return out();
}

EXPORT RESULTS *_fm_erase_boot_vector_status_byte(void)
{
    begin("fm_erase_boot_vector_status_byte");
    TRY(need_device());
    t.bootvec = 0xFFFF;
    t.status = 0xFF;
    return out();
}

EXPORT RESULTS *_fm_program_boot_vector(int32_t value)
{
    begin("fm_program_boot_vector");
    TRY(need_device());
    t.bootvec = (uint16_t)value;
    return out();
}

EXPORT RESULTS *_fm_program_status_byte(uint8_t value)
{
    begin("fm_program_status_byte");
    TRY(need_device());
    t.status = value;
    return out();
}

EXPORT RESULTS *_fm_reset(int32_t type, uint32_t address, uint32_t options)
{
    begin("fm_reset");
    TRY(need_device());
    if (type == RESET_EXECUTE) {
        TRY(need_range(address, address, flashsize()));
        if (address % ((options & 0xFFFF) & RESETOPT_THUMB ? 2 : 4))
            return fail(ERROR_PARAMETER, "Address 0x%X is not aligned for this mode", address), out();
    } else if (type != RESET_RESET) {
        return fail(ERROR_PARAMETER, "Unknown reset type %d", type), out();
    }
    t.running = 1;
    t.connected = 0;
    usleep((options >> 16) * 1000);
    return out();
}

EXPORT RESULTS *_fm_select_debug_mode(int32_t mode, const char *path)
{
    char name[1024];
    begin("fm_select_debug_mode");
    if (t.trace) { fclose(t.trace); t.trace = NULL; }
    t.debug = DEBUG_NONE;
    if (mode == DEBUG_TRACE || mode == DEBUG_TRACE_DETAILED) {
        snprintf(name, sizeof name, "%s/trace.txt", path ? path : "");
        if (!(t.trace = fopen(name, "a")))
            return fail(ERROR_FILE, "Cannot create '%s'", name), out();
        t.debug = mode;
    } else if (mode != DEBUG_NONE) {
        return fail(ERROR_PARAMETER, "Unknown debug mode %d", mode), out();
    }
    return out();
}

EXPORT RESULTS *_fm_start_bootloader(const char *comportname, int32_t baudrate, const char *command,
                                     int32_t halfduplex, int32_t brk, int32_t interfacetype)
{
    begin("fm_start_bootloader");
    if (interfacetype == IF_NONE && (!comportname || !*comportname || baudrate <= 0))
        return fail(ERROR_PARAMETER, "No serial port or baud rate given"), out();
    if ((!command || !*command) && !brk)
        return fail(ERROR_PARAMETER, "No command or break to start the bootloader"), out();
    t.running = 0;
    return out();
}

EXPORT RESULTS *_fm_read_clocks_bit(void)
{
    begin("fm_read_clocks_bit");
    TRY(need_device());
    res.data[0] = t.clocks;
    return out();
}

EXPORT RESULTS *_fm_program_clocks_bit(void)
{
    begin("fm_program_clocks_bit");
    TRY(need_device());
    t.clocks = 1;
    return out();
}

EXPORT RESULTS *_fm_read_configuration(void)
{
    begin("fm_read_configuration");
    TRY(need_device());
    put32(t.config);
    return out();
}

EXPORT RESULTS *_fm_program_configuration(uint32_t value)
{
    begin("fm_program_configuration");
    TRY(need_device());
    if (t.configprot)
        return fail(ERROR_PROTECTED, "Configuration is protected; clear the protection first"), out();
    t.config = value;
    t.configprot = 1;
    return out();
}

EXPORT RESULTS *_fm_clear_configuration_protection(void)
{
    begin("fm_clear_configuration_protection");
    TRY(need_device());
    t.config = 0xFFFFFFFF;
    t.configprot = 0;
    return out();
}

EXPORT RESULTS *_fm_erase_pages(const int32_t *pages, int32_t protectisp, PROGRESSFUNC p, void *param)
{
    begin("fm_erase_pages");
    TRY(need_device());
    TRY(erase_list(pages, flashsize() / PAGE, PAGE, bankmem(), p, param));
    if (protectisp) t.sec[0] = 1;
    return out();
}

static int block_range(uint32_t block, uint32_t *start, uint32_t *size)
{
    if (need_device()) return res.result;
    if (block == ERASE_DEVICE) { *start = 0; *size = flashsize(); return FM_OK; }
    if (block >= nblocks()) return fail(ERROR_ADDRESS, "Block %u does not exist on %s", block, dev()->name);
    *start = blockstart(block);
    *size = blocksize(block);
    return FM_OK;
}

EXPORT RESULTS *_fm_read_crc(uint32_t block)
{
    uint32_t start, size;
    begin("fm_read_crc");
    TRY(block_range(block, &start, &size));
    put32(crc32(bankmem() + start, size));
    return out();
}

EXPORT RESULTS *_fm_read_misr(uint32_t block)
{
    uint32_t start, size;
    begin("fm_read_misr");
    TRY(block_range(block, &start, &size));
    misr(bankmem() + start, size, res.data);
    return out();
}

/* Connect answers or gives up at once, so there is never an autobaud in progress to cancel. */
EXPORT RESULTS *_fm_cancelautobaud(void) { begin("fm_cancelautobaud"); return out(); }

EXPORT void _fm_set_autobaud_configuration(uint32_t readtimeout, uint32_t writetimeout, int32_t retries)
{
    t.abread = readtimeout;
    t.abwrite = writetimeout;
    t.abretries = retries;
}

EXPORT RESULTS *_fm_set_password(const uint8_t *password, int32_t length)
{
    begin("fm_set_password");
    TRY(need_device());
    if (!password || length < 1 || length > (int32_t)sizeof t.pw)
        return fail(ERROR_PARAMETER, "Password length %d is not 1 to %d", length, (int)sizeof t.pw), out();
    memcpy(t.pw, password, length);
    t.pwlen = length;
    return out();
}

EXPORT RESULTS *_fm_reset_password(void) { begin("fm_reset_password"); TRY(need_device()); t.pwlen = 0; return out(); }

EXPORT RESULTS *_fm_verify_password(const uint8_t *password, int32_t length)
{
    begin("fm_verify_password");
    TRY(need_device());
    if (t.pwlen && (length != t.pwlen || !password || memcmp(password, t.pw, length)))
        return fail(ERROR_PASSWORD, "Wrong password"), out();
    return out();
}

EXPORT void _fm_set_timeouts(uint32_t shorttimeout, uint32_t longtimeout) { t.shorttimeout = shorttimeout; t.longtimeout = longtimeout; }
EXPORT void _fm_set_default_timeouts(void) { t.shorttimeout = 1000; t.longtimeout = 10000; }

EXPORT RESULTS *_fm_enable_softice(void) { begin("fm_enable_softice"); TRY(need_device()); t.softice = 1; return out(); }

EXPORT RESULTS *_fm_update_bootloader(const char *path, PROGRESSFUNC p, void *param)
{
    IMAGE im;
    begin("fm_update_bootloader");
    TRY(need_device());
    if (strncmp(dev()->name, "LPC17", 5))
        return fail(ERROR_NOT_SUPPORTED, "Bootloader update is not supported on %s", dev()->name), out();
    image_init(&im, BOOTROM);
    if (!load_hex(&im, path)) {
        memset(t.bootrom, 0xFF, BOOTROM);
        write_image(&im, t.bootrom, p, param);
    }
    image_free(&im);
    return out();
}

EXPORT RESULTS *_fm_raw_connect(const char *comportname, int32_t baudrate, int32_t hwconfig, int32_t interfacetype)
{
    begin("fm_raw_connect");
    if (interfacetype == IF_NONE && (!comportname || !*comportname || baudrate <= 0))
        return fail(ERROR_PARAMETER, "No serial port or baud rate given"), out();
    t.rawopen = 1;
    t.rxlen = 0;
    return out();
}

static int need_raw(void) { return t.rawopen ? FM_OK : fail(ERROR_NOT_CONNECTED, "Raw port is not open"); }

EXPORT RESULTS *_fm_raw_disconnect(void) { begin("fm_raw_disconnect"); TRY(need_raw()); t.rawopen = 0; return out(); }

EXPORT RESULTS *_fm_raw_transmit(const uint8_t *buffer, uint32_t count)
{
    begin("fm_raw_transmit");
    TRY(need_raw());
    if (count > sizeof t.rx - t.rxlen)
        return fail(ERROR_GENERIC, "Receive buffer overflow"), out();
    memcpy(t.rx + t.rxlen, buffer, count);
    t.rxlen += count;
    return out();
}

EXPORT RESULTS *_fm_raw_receive(uint8_t *buffer, uint32_t count, uint32_t *bytesread)
{
    begin("fm_raw_receive");
    *bytesread = 0;
    TRY(need_raw());
    *bytesread = count < t.rxlen ? count : t.rxlen;
    memcpy(buffer, t.rx, *bytesread);
    memmove(t.rx, t.rx + *bytesread, t.rxlen - *bytesread);
    t.rxlen -= *bytesread;
    return out();
}

EXPORT RESULTS *_fm_raw_cancelreceive(void) { begin("fm_raw_cancelreceive"); TRY(need_raw()); t.rxlen = 0; return out(); }

EXPORT RESULTS *_fm_bootloader_version(void)
{
    begin("fm_bootloader_version");
    TRY(need_device());
    snprintf(res.details, sizeof res.details, "%u.%u", t.bootrom[0], t.bootrom[1]);
    return out();
}

EXPORT RESULTS *_fm_serial_number(void)
{
    uint32_t s;
    begin("fm_serial_number");
    TRY(need_device());
    s = dev()->signature;
    snprintf(res.details, sizeof res.details, "%08X %08X %08X %08X", s, s * 2654435761u, s ^ 0x5A5A5A5A, crc32((uint8_t *)&s, 4));
    return out();
}

EXPORT RESULTS *_fm_erase_eeprom_pages(const int32_t *pages, PROGRESSFUNC p, void *param)
{
    begin("fm_erase_eeprom_pages");
    TRY(need_eeprom());
    if (pages && pages[0] == ERASE_DEVICE) {
        memset(t.eeprom, 0xFF, dev()->eeprom);
        memset(t.eesec, 0, sizeof t.eesec);
        TRY(progress(p, param, ST_ERASING, 1, 1));
        return out();
    }
    TRY(erase_list(pages, dev()->eeprom / EEPAGE, EEPAGE, t.eeprom, p, param));
    return out();
}

EXPORT RESULTS *_fm_read_eeprom_crc(uint32_t page)
{
    begin("fm_read_eeprom_crc");
    TRY(need_eeprom());
    if (page >= dev()->eeprom / EEPAGE)
        return fail(ERROR_ADDRESS, "EEPROM page %u does not exist on %s", page, dev()->name), out();
    put32(crc32(t.eeprom + page * EEPAGE, EEPAGE));
    return out();
}

EXPORT RESULTS *_fm_program_eeprom(const char *path, int32_t checksums, int32_t fill, uint8_t fillbyte,
                                   const char *jitcmd, const char *jitoptions, int32_t jittimeout,
                                   PROGRESSFUNC p, void *param)
{
    IMAGE im;
    begin("fm_program_eeprom");
    TRY(need_eeprom());
    TRY(run_jit(jitcmd, jitoptions));
    image_init(&im, dev()->eeprom);
    if (!load_files(&im, path)) {
        if (fill)
            for (uint32_t pg = 0; pg < im.size; pg += EEPAGE)
                if (memchr(im.used + pg, 1, EEPAGE))
                    for (uint32_t a = pg; a < pg + EEPAGE; a++)
                        if (!im.used[a]) { im.data[a] = fillbyte; im.used[a] = 1; }
        for (uint32_t a = 0; a < im.size; a++)
            if (im.used[a]) t.eeprom[a] = im.data[a];
        progress(p, param, ST_PROGRAMMING, 1, 1);
    }
    image_free(&im);
    return out();
}

EXPORT RESULTS *_fm_activate_flash_bank(int32_t flashbank)
{
    begin("fm_activate_flash_bank");
    TRY(need_device());
    if (flashbank < 0 || flashbank >= dev()->banks)
        return fail(ERROR_PARAMETER, "Flash bank %d does not exist on %s", flashbank, dev()->name), out();
    t.bank = flashbank;
    return out();
}

EXPORT RESULTS *_fm_program_eeprom_from_buffer(const uint8_t *buffer, uint32_t address, uint32_t length)
{
    begin("fm_program_eeprom_from_buffer");
    TRY(need_eeprom());
    if (length) TRY(need_range(address, address + length - 1, dev()->eeprom));
    memcpy(t.eeprom + address, buffer, length);
    return out();
}

EXPORT RESULTS *_fm_read_eeprom_to_buffer(uint8_t *buffer, uint32_t address, uint32_t length)
{
    begin("fm_read_eeprom_to_buffer");
    TRY(need_eeprom());
    if (length) TRY(need_range(address, address + length - 1, dev()->eeprom));
    memcpy(buffer, t.eeprom + address, length);
    return out();
}
