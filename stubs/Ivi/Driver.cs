// Stand-in for the IVI Foundation assembly Ivi.Driver: the interfaces, value types, event arguments
// and exceptions of the IVI.NET driver model that the driver and its framework call.
using System;
using System.Collections.Generic;

namespace Ivi.Driver
{
    public interface IIviComponentIdentity
    {
        string Description { get; }
        string Revision { get; }
        string Vendor { get; }
    }

    public interface IIviDriverIdentity : IIviComponentIdentity
    {
        string Identifier { get; }
        string InstrumentManufacturer { get; }
        string InstrumentModel { get; }
        string InstrumentFirmwareRevision { get; }
        int SpecificationMajorVersion { get; }
        int SpecificationMinorVersion { get; }
        string[] GetSupportedInstrumentModels();
        string[] GetGroupCapabilities();
    }

    public interface IIviDriverOperation
    {
        string LogicalName { get; }
        string IOResourceDescriptor { get; }
        bool Cache { get; set; }
        bool QueryInstrumentStatus { get; set; }
        bool RangeCheck { get; set; }
        bool Simulate { get; set; }
        string DriverSetup { get; }
        void ResetInterchangeCheck();
        void InvalidateAllAttributes();
        event EventHandler<WarningEventArgs> Warning;
        event EventHandler<CoercionEventArgs> Coercion;
        event EventHandler<InterchangeCheckWarningEventArgs> InterchangeCheckWarning;
    }

    public interface IIviDriverUtility
    {
        ErrorQueryResult ErrorQuery();
        SelfTestResult SelfTest();
        void Disable();
        void Reset();
        void ResetWithDefaults();
        IIviDriverLock Lock();
        IIviDriverLock Lock(PrecisionTimeSpan maxTime);
    }

    public interface IIviDriver : IDisposable
    {
        IIviDriverOperation DriverOperation { get; }
        IIviDriverIdentity Identity { get; }
        IIviDriverUtility Utility { get; }
        void Close();
    }

    /// <summary>
    /// A lock on a driver session; disposing it (or Unlock) releases the lock.
    /// </summary>
    public interface IIviDriverLock : IDisposable
    {
        void Unlock();
    }

    public interface IIviRepeatedCapabilityIdentification
    {
        string Name { get; }
    }

    public interface IIviRepeatedCapabilityCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[string name] { get; }
    }

    public enum LockType
    {
        None = 0,
        AppDomain = 1,
        Machine = 2
    }

    public struct ErrorQueryResult
    {
        public ErrorQueryResult(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; }
        public string Message { get; }
    }

    public struct SelfTestResult
    {
        public SelfTestResult(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; }
        public string Message { get; }
    }

    /// <summary>
    /// A time span kept in milliseconds.
    /// </summary>
    public struct PrecisionTimeSpan
    {
        private readonly double _milliseconds;

        private PrecisionTimeSpan(double milliseconds)
        {
            _milliseconds = milliseconds;
        }

        public double TotalMilliseconds { get { return _milliseconds; } }

        public static PrecisionTimeSpan FromMilliseconds(double milliseconds)
        {
            return new PrecisionTimeSpan(milliseconds);
        }

    }

    /// <summary>
    /// This class and the two event-argument classes after it carry no data in this stub, unlike
    /// Ivi.Driver, where they hold the text of the warning, coercion or interchange-check message.
    /// </summary>
    public class WarningEventArgs : EventArgs
    {
    }

    public class CoercionEventArgs : EventArgs
    {
    }

    public class InterchangeCheckWarningEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Base of the exceptions a driver throws.
    /// </summary>
    public class IviException : Exception
    {
        public IviException(string message) : base(message) { }
        public IviException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// An error the instrument reported in its error queue.
    /// </summary>
    public class ErrorException : IviException
    {
        public ErrorException(int code, string message)
            : base(string.Format("Instrument error {0}: {1}", code, message))
        {
            Code = code;
        }

        public int Code { get; }
    }

    public class OperationNotSupportedException : IviException
    {
        public OperationNotSupportedException(string message) : base(message) { }

        public OperationNotSupportedException(string interfaceName, string memberName)
            : base(string.Format("The operation {0}.{1} is not supported.", interfaceName, memberName)) { }
    }

    public class IdQueryFailedException : IviException
    {
        public IdQueryFailedException(string message) : base(message) { }
    }

    public class UnexpectedResponseException : IviException
    {
        public UnexpectedResponseException(string message) : base(message) { }
    }

    public class ValueNotSupportedException : IviException
    {
        public ValueNotSupportedException(string message) : base(message) { }
    }

    public class OutOfRangeException : IviException
    {
        public OutOfRangeException(string message) : base(message) { }
    }

    public class ResetNotSupportedException : IviException
    {
        public ResetNotSupportedException(string message) : base(message) { }
    }

    public class OptionStringFormatException : IviException
    {
        public OptionStringFormatException(string message) : base(message) { }
    }

    public class SelectorNameException : IviException
    {
        public SelectorNameException(string message) : base(message) { }
    }

    public class MaxTimeExceededException : IviException
    {
        public MaxTimeExceededException(string message) : base(message) { }
    }

    public class IOException : IviException
    {
        public IOException(string message, Exception inner) : base(message, inner) { }
    }
}
