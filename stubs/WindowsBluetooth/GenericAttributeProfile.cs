// Stands in for Windows.Devices.Bluetooth.GenericAttributeProfile: the services and
// characteristics of a simulated DirectSense II probe; reads and writes go to SimulatedProbe.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
	public enum GattCommunicationStatus
	{
		Success = 0,
		Unreachable = 1
	}

	public enum GattWriteOption
	{
		WriteWithResponse = 0,
		WriteWithoutResponse = 1
	}

	public sealed class GattDeviceServicesResult
	{
		internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
		{
			Status = status;
			Services = services;
		}

		public GattCommunicationStatus Status { get; }
		public IReadOnlyList<GattDeviceService> Services { get; }
	}

	public sealed class GattCharacteristicsResult
	{
		internal GattCharacteristicsResult(GattCommunicationStatus status, IReadOnlyList<GattCharacteristic> characteristics)
		{
			Status = status;
			Characteristics = characteristics;
		}

		public GattCommunicationStatus Status { get; }
		public IReadOnlyList<GattCharacteristic> Characteristics { get; }
	}

	public sealed class GattReadResult
	{
		internal GattReadResult(GattCommunicationStatus status, IBuffer value)
		{
			Status = status;
			Value = value;
		}

		public GattCommunicationStatus Status { get; }
		public IBuffer Value { get; }
	}

	public sealed class GattSession : IDisposable
	{
		public bool MaintainConnection { get; set; }

		/// <summary>
		/// The device id is ignored here and any id gets a new session, unlike Windows, which opens
		/// the session for that particular device.
		/// </summary>
		public static IAsyncOperation<GattSession> FromDeviceIdAsync(BluetoothDeviceId deviceId)
		{
			return new AsyncOperation<GattSession>(new GattSession());
		}

		public void Dispose()
		{
		}
	}

	public sealed class GattDeviceService : IDisposable
	{
		readonly GattCharacteristic[] _characteristics;

		internal GattDeviceService(Guid uuid, GattCharacteristic[] characteristics)
		{
			Uuid = uuid;
			_characteristics = characteristics;
		}

		public Guid Uuid { get; }

		/// <summary>
		/// Always Allowed here, while on Windows the returned status can also report that access
		/// was denied by the user or the system.
		/// </summary>
		public IAsyncOperation<DeviceAccessStatus> RequestAccessAsync()
		{
			return new AsyncOperation<DeviceAccessStatus>(DeviceAccessStatus.Allowed);
		}

		/// <summary>
		/// The cache mode is ignored and the status is always Success here, whereas Windows can
		/// report Unreachable.
		/// </summary>
		public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync(BluetoothCacheMode cacheMode)
		{
			return new AsyncOperation<GattCharacteristicsResult>(new GattCharacteristicsResult(GattCommunicationStatus.Success, _characteristics));
		}

		public void Dispose()
		{
		}
	}

	public sealed class GattCharacteristic
	{
		readonly SimulatedProbe _probe;

		internal GattCharacteristic(SimulatedProbe probe, Guid uuid)
		{
			_probe = probe;
			Uuid = uuid;
		}

		public Guid Uuid { get; }

		/// <summary>
		/// Always empty in this stub, while Windows gives the text of the characteristic's user
		/// description descriptor.
		/// </summary>
		public string UserDescription { get { return ""; } }

		/// <summary>
		/// Unreachable once the link to the probe is closed.
		/// </summary>
		public IAsyncOperation<GattReadResult> ReadValueAsync(BluetoothCacheMode cacheMode)
		{
			byte[] value = _probe.IsLinked ? _probe.Read(Uuid) : null;
			if (value == null) return new AsyncOperation<GattReadResult>(new GattReadResult(GattCommunicationStatus.Unreachable, null));
			return new AsyncOperation<GattReadResult>(new GattReadResult(GattCommunicationStatus.Success, value.AsBuffer()));
		}

		public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption)
		{
			if (!_probe.IsLinked) return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Unreachable);
			_probe.Write(Uuid, value.ToArray());
			return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Success);
		}
	}
}
