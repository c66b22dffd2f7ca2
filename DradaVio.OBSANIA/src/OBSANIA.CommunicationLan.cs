/*
 * Exposes the power supply's LAN and Profibus communication settings as explicit interface
 * properties, each of which either exchanges a SCPI-style command with the instrument or, in
 * simulation mode, works against a value cache. Every accessor follows the same order: take the
 * lock, check disposal, then branch on Session.InitOptions.SimulationEnabled. On the live path,
 * the command goes out through IO.FormattedIO and is flushed, and getters then parse one reply
 * with Scanf. On the simulated path, getters return a cached value or a hard-coded default, and
 * setters store the new value with UpdateCacheValue. Both paths call PollInstrumentErrors before
 * returning.
 */
namespace DradaVio.OBSANIA
{
    using System;
    using Ivi.Driver;
    using Ivi.DCPwr;
    using ZennoVex.Nimbus;

    public sealed partial class OBSANIA
    {
        #region IOBSANIACommunicationLan.Public Interface

        /// <summary>Determines whether the next LAN connection should be established using "Dynamic Host Configuration Protocol".
        /// If it is "true", the switch-mode power supply will receive an IP-addess from a DHCP server in the network.
        /// If it is "false", the device will use the three settings IP-Address, subnet address and Gateway.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "True")]
        bool IOBSANIACommunicationLan.DhcpEnabled
        {
            // In simulation this returns the last value set, or true if none was set. Otherwise it
            // queries the instrument and parses the reply as a bool.
            get
            {
                // The using block holds the lock for the whole accessor, so the disposal check,
                // the command and its reply run as one section. The lock is released when the
                // block exits, including when an exception is thrown.
                using (AcquireLock())
                {
                    // The disposal check is made after the lock is taken rather than before, so
                    // the check and the I/O that follows sit inside the same locked section.
                    CheckDisposed();

                    // Simulation skips all command I/O, so no query is sent to the instrument in
                    // this branch.
                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // GetCacheValue reports whether an earlier simulated set stored a value.
                        // If not, Convert.ToBoolean turns "True" into true, matching the
                        // Simulation attribute's Default. The cast unboxes, so the cached object
                        // must be a bool, and the bool setter below supplies exactly that.
                        var result = GetCacheValue(out cacheValue) ? (bool)cacheValue : Convert.ToBoolean("True");
                        // The result is kept in a local so the error poll runs before the value
                        // reaches the caller, which is the same order as the live path.
                        PollInstrumentErrors();
                        return result;
                    }
                    // PrintfAndFlush sends the query and flushes the buffer, so the instrument has
                    // the whole command before Scanf waits for a reply; without the flush, the
                    // read could wait on a query that was never sent.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DHCP?\n");
                    // %[^\n] takes the reply up to the first newline, and %*t consumes the rest of
                    // the response without storing it, so leftover characters are not picked up by
                    // the next query. The formatted I/O layer converts the text to bool.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out bool response);
                    // Errors are polled only after the reply has been read, so the error query
                    // does not interleave with the pending response.
                    PollInstrumentErrors();
                    return response;
                }
            }

            // A bool cannot be null, so unlike the string setters this one has no argument check.
            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // Stores the value that the matching simulated getter returns in place of
                        // its default.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The bool is formatted with %s, so the exact text sent depends on how the
                    // formatted I/O layer renders a bool.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DHCP %s\n", value);
                    // A set reads no reply, so the error poll that follows is where a value the
                    // instrument rejects would surface.
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the IP address of the first domain name server.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.Dns1
        {
            // Returns the reply text as received, without checking that it forms a valid address.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Until a simulated set stores a value, the default string from the
                        // Simulation attribute is returned; the cast requires the cached object to
                        // be a string.
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DNS1?\n");
                    // The text stops at the first newline, so the returned string carries no line
                    // terminator.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // Null is rejected before the simulation branch, so simulated and live
                    // sessions fail the same way, and a null is never cached or formatted into a
                    // command.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // The string is cached as given, with no address check, so any non-null
                        // text, including an empty one, is accepted in simulation.
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The value follows the header with no quoting or validation by this code, so
                    // the instrument receives the text exactly as passed.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DNS1 %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the IP address of the second domain name server.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.Dns2
        {
            // Works the same way as Dns1 and differs only in the DNS2 command header.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DNS2?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // The null check again comes before the simulation branch, so both modes throw
                    // ArgumentNullException for a null value.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The text is sent unchanged; whether it is accepted is left to the instrument
                    // and the error poll after it.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DNS2 %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the domain name of the switch-mode power supply (device)</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.Domain
        {
            // Queries the DOM header and returns the single reply line as a string.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DOM?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // Null is refused here, but empty text passes through to the cache or the
                    // command unchanged.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The domain text is inserted after the header as given, with no quoting or
                    // checks in this code.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:DOM %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the IP address of the gateway for the network connection.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.Gateway
        {
            // Reads the gateway with the GATE header; the parse and the simulated fallback follow
            // the same string pattern as the DNS properties.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:GATE?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // The null guard precedes both branches, so a null never reaches the cache or
                    // the formatted command.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // No check against IPAddress or SubnetMask is made here; each of these
                    // properties is written independently.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:GATE %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the network host name of the switch-mode power supply (device).</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "SimulatedHostName")]
        string IOBSANIACommunicationLan.Hostname
        {
            // Unlike the address-type properties, the simulated default here is a plain name
            // rather than a dotted string.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Falls back to the same default text that the Simulation attribute
                        // declares, so the two should be kept in step when changed.
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "SimulatedHostName";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:HOST?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // The null guard comes ahead of both branches, which keeps simulated and live
                    // behavior alike for bad input.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The host name is sent as given; any name rules are left to the instrument
                    // and its error reporting.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:HOST %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the IP address of the device (switch-mode power supply) if DHCP is not active</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.IPAddress
        {
            // Queries the ADDR header for the device address and returns the reply line unparsed.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:ADDR?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // As with the other string properties, null is rejected before any caching or
                    // I/O takes place.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // This code sends the address whatever the DhcpEnabled setting is; it does not
                    // read DhcpEnabled first.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:ADDR %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Determines whether the LAN connection is actively testing if the partner device is vital.
        /// If it is "true", the connection is kept alive.
        /// If it is "false", the active test is deactivated (necessary with some firewalls).</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "True")]
        bool IOBSANIACommunicationLan.KeepAliveEnabled
        {
            // Same bool pattern as DhcpEnabled, using the KEEP header.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Without a cached value, the simulated default is true, parsed from the
                        // same text as the attribute's Default.
                        var result = GetCacheValue(out cacheValue) ? (bool)cacheValue : Convert.ToBoolean("True");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:KEEP?\n");
                    // The reply is parsed straight into a bool by the formatted I/O layer, with no
                    // extra checking here.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out bool response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // As with DhcpEnabled, the bool goes out through %s, so its wire text is
                    // decided by the formatting layer.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:KEEP %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Gives back the MAC address of the device in hexadecimal notation.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.ConstantValue, new string[] { }, Default = "00-0C-31-A7-52-37")]
        string IOBSANIACommunicationLan.MacAddress
        {
            // Read-only, because the interface property has no setter. The Simulation attribute
            // uses ConstantValue, so simulation never consults the cache and always returns the
            // same fixed string.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        // The fixed string is not cached, so nothing in simulation can change what
                        // this returns.
                        var result = "00-0C-31-A7-52-37";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:MAC?\n");
                    // The reply is returned as text, with no check on its hexadecimal format.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }
        }

        /// <summary>Sets the port where the LAN connection will be established.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "5025")]
        int IOBSANIACommunicationLan.Port
        {
            // This is the first integer property. Its reply is parsed with %d instead of the
            // line-string pattern.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Convert.ToInt32 turns the default text into 5025. Unboxing needs an int
                        // in the cache, which the int setter provides.
                        var result = GetCacheValue(out cacheValue) ? (int)cacheValue : Convert.ToInt32("5025");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:CONT?\n");
                    // %d parses a decimal integer from the reply, and %*t discards whatever
                    // follows it, including the terminator.
                    IO.FormattedIO.Scanf("%d%*t", out int response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // No range check is made here, so zero, negative or out-of-range values are
                    // sent as-is and left to the instrument and the error poll that follows.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:CONT %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the network speed of the connector 1 (consult the device's manual for models with more than one connector).</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "Auto")]
        LanSpeed IOBSANIACommunicationLan.Speed1
        {
            // Reads connector 1's speed as a LanSpeed enum value rather than a raw string.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Enum.Parse resolves "Auto" to the LanSpeed member with that name and
                        // throws ArgumentException if no such member exists, so renaming that
                        // member would break the simulated default.
                        var result = GetCacheValue(out cacheValue) ? (LanSpeed)cacheValue : (LanSpeed)Enum.Parse(typeof(LanSpeed), "Auto");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:1SPE?\n");
                    // The formatted I/O layer converts the reply text to LanSpeed, so the
                    // instrument's wording has to map onto a LanSpeed value.
                    IO.FormattedIO.Scanf("%[^\n]%*t", out LanSpeed response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The enum is formatted with %s; the text this produces is up to the formatted
                    // I/O layer.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:1SPE %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the network speed of the connector 2 (consult the device's manual for models with more than one connector).</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "Auto")]
        LanSpeed IOBSANIACommunicationLan.Speed2
        {
            // Same as Speed1 but with the 2SPE header; the two connectors are read and written
            // independently.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // When nothing has been cached, the default is again the LanSpeed member
                        // named "Auto".
                        var result = GetCacheValue(out cacheValue) ? (LanSpeed)cacheValue : (LanSpeed)Enum.Parse(typeof(LanSpeed), "Auto");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:2SPE?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out LanSpeed response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Only connector 2's speed command is sent here; Speed1 is not touched.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:2SPE %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the subnet mask used by the device (switch-mode power supply) if DHCP is not active.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "255.255.255.0")]
        string IOBSANIACommunicationLan.SubnetMask
        {
            // Queries the SMAS header and returns the mask exactly as the instrument reports it.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "255.255.255.0";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:SMAS?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // The null guard protects both the cache and the command string from a null
                    // mask.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The mask text is sent unchanged, with no check that it forms a valid
                    // netmask.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:SMAS %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Determines the time in seconds how long the switch-mode power supply will try to establish a LAN connection.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "2")]
        int IOBSANIACommunicationLan.Timeout
        {
            // Integer property parsed with %d; the summary gives its unit as seconds.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Without a cached value, Convert.ToInt32 turns "2" into the default of 2.
                        var result = GetCacheValue(out cacheValue) ? (int)cacheValue : Convert.ToInt32("2");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:TIM?\n");
                    IO.FormattedIO.Scanf("%d%*t", out int response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // No lower or upper bound is enforced in this code; zero or negative values go
                    // to the instrument as-is.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:TIM %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>Sets the index of the LAN to be handled.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "1")]
        int IOBSANIACommunicationLan.LanIndex
        {
            // Reads the LAN index as a decimal integer.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Falls back to 1 when no simulated value has been stored.
                        var result = GetCacheValue(out cacheValue) ? (int)cacheValue : Convert.ToInt32("1");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:IND?\n");
                    IO.FormattedIO.Scanf("%d%*t", out int response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // Sends only the index; none of the other accessors here read or resend it.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:LAN:IND %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        #endregion

        #region IOBSANIACommunicationProfibus.Public Interface


        /// <summary>The Slave address for VISA-Profibus communication.</summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "5")]
        byte IOBSANIACommunicationProfibus.Address
        {
            // Byte-valued address read with the INT header, so the type itself limits values to 0
            // through 255.
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        // Convert.ToByte turns "5" into the default of 5, and the cast requires a
                        // byte in the cache, which the byte setter provides.
                        var result = GetCacheValue(out cacheValue) ? (byte)cacheValue : Convert.ToByte("5");
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:ADDR?\n");
                    // %d parses the reply into a byte, so the returned value is limited to the 0
                    // to 255 range of the type.
                    IO.FormattedIO.Scanf("%d%*t", out byte response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The byte is formatted with %d as a decimal number, so any value from 0 to
                    // 255 can be sent without further checks.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:INT:ADDR %d\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        /// <summary>
        /// The date is exchanged as plain text in both directions; this code neither parses it nor
        /// checks it as a date. It has no summary, unlike the other properties.
        /// </summary>
        [DriverProperty]
        [Simulation(SimulationMode.LastValue, new string[] { }, Default = "2099-01-01 01:00")]
        string IOBSANIACommunicationProfibus.Date
        {
            get
            {
                using (AcquireLock())
                {
                    CheckDisposed();

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        object cacheValue;
                        var result = GetCacheValue(out cacheValue) ? (string)cacheValue : "2099-01-01 01:00";
                        PollInstrumentErrors();
                        return result;
                    }
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:DATE?\n");
                    IO.FormattedIO.Scanf("%[^\n]%*t", out string response);
                    PollInstrumentErrors();
                    return response;
                }
            }

            set
            {
                using (AcquireLock())
                {
                    CheckDisposed();
                    // A null date is rejected before the simulation branch, the same as the other
                    // string setters.
                    if (value == null)
                        throw new global::System.ArgumentNullException("value");

                    if (Session.InitOptions.SimulationEnabled)
                    {
                        UpdateCacheValue(value);
                        PollInstrumentErrors();
                        return;
                    }
                    // The date text is inserted after the PROF:DATE header as given, and any
                    // format errors are left to the instrument and the error poll.
                    IO.FormattedIO.PrintfAndFlush("SYST:COMM:PROF:DATE %s\n", value);
                    PollInstrumentErrors();
                }
            }
        }

        #endregion
    }
}
