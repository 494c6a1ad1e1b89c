// Stands in for Windows.Devices.Bluetooth (BluetoothLEDevice and its enums): a device object is
// the link to one simulated DirectSense II probe (SimulatedProbe).
using System;
using System.Linq;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth
{
	public enum BluetoothAddressType
	{
		Public = 0,
		Random = 1
	}

	public enum BluetoothCacheMode
	{
		Cached = 0,
		Uncached = 1
	}

	public enum BluetoothConnectionStatus
	{
		Disconnected = 0,
		Connected = 1
	}

	public sealed class BluetoothDeviceId
	{
		internal readonly SimulatedProbe Probe;

		internal BluetoothDeviceId(SimulatedProbe probe)
		{
			Probe = probe;
		}
	}

	public sealed class BluetoothLEDevice : IDisposable
	{
		readonly SimulatedProbe _probe;

		BluetoothLEDevice(SimulatedProbe probe)
		{
			_probe = probe;
			BluetoothDeviceId = new BluetoothDeviceId(probe);
		}

		public BluetoothDeviceId BluetoothDeviceId { get; }

		public BluetoothConnectionStatus ConnectionStatus { get; private set; } = BluetoothConnectionStatus.Disconnected;

		public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

		/// <summary>
		/// Null when no probe in range has this address.
		/// </summary>
		public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress, BluetoothAddressType addressType)
		{
			SimulatedProbe probe = SimulatedProbe.InRange.FirstOrDefault(p => p.Address == bluetoothAddress);
			return new AsyncOperation<BluetoothLEDevice>(probe == null ? null : new BluetoothLEDevice(probe));
		}

		/// <summary>
		/// Opens the link: a probe takes one link at a time, so a probe linked elsewhere is
		/// unreachable.
		/// </summary>
		public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
		{
			if (ConnectionStatus != BluetoothConnectionStatus.Connected && _probe.TryLink())
			{
				ConnectionStatus = BluetoothConnectionStatus.Connected;
			}
			if (ConnectionStatus != BluetoothConnectionStatus.Connected)
			{
				return new AsyncOperation<GattDeviceServicesResult>(new GattDeviceServicesResult(GattCommunicationStatus.Unreachable, new GattDeviceService[0]));
			}
			return new AsyncOperation<GattDeviceServicesResult>(new GattDeviceServicesResult(GattCommunicationStatus.Success, _probe.Services()));
		}

		public void Dispose()
		{
			if (ConnectionStatus == BluetoothConnectionStatus.Connected)
			{
				ConnectionStatus = BluetoothConnectionStatus.Disconnected;
				_probe.Unlink();
				ConnectionStatusChanged?.Invoke(this, null);
			}
		}
	}
}
