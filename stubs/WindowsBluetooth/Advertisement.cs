// Stands in for Windows.Devices.Bluetooth.Advertisement: the watcher hears the simulated
// DirectSense II probes (SimulatedProbe) that are not linked, one advertisement every 250 ms in
// turn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth.Advertisement
{
	public enum BluetoothLEScanningMode
	{
		Passive = 0,
		Active = 1
	}

	public sealed class BluetoothLEAdvertisement
	{
		public string LocalName { get; internal set; }
		public IList<Guid> ServiceUuids { get; internal set; }
	}

	public sealed class BluetoothLEAdvertisementReceivedEventArgs
	{
		public ulong BluetoothAddress { get; internal set; }
		public BluetoothAddressType BluetoothAddressType { get; internal set; }
		public BluetoothLEAdvertisement Advertisement { get; internal set; }
		public bool IsConnectable { get; internal set; }
		public short RawSignalStrengthInDBm { get; internal set; }
	}

	public sealed class BluetoothLEAdvertisementWatcher
	{
		const int AdvertisingIntervalMs = 250;
		Timer _timer;
		int _next;

		public BluetoothLEScanningMode ScanningMode { get; set; }

		public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;

		public void Start()
		{
			_timer = new Timer(Hear, null, AdvertisingIntervalMs, AdvertisingIntervalMs);
		}

		public void Stop()
		{
			_timer?.Dispose();
			_timer = null;
		}

		void Hear(object state)
		{
			SimulatedProbe[] advertising = SimulatedProbe.InRange.Where(p => !p.IsLinked).ToArray();
			if (advertising.Length == 0) return;
			SimulatedProbe probe = advertising[_next++ % advertising.Length];
			// Every advertisement here reports -60 dBm and connectable, and ScanningMode changes
			// nothing, whereas Windows reports the signal strength measured for each advertisement
			// heard.
			Received?.Invoke(this, new BluetoothLEAdvertisementReceivedEventArgs
			{
				BluetoothAddress = probe.Address,
				BluetoothAddressType = BluetoothAddressType.Public,
				Advertisement = new BluetoothLEAdvertisement { LocalName = probe.Name, ServiceUuids = new[] { SimulatedProbe.ProbeService } },
				IsConnectable = true,
				RawSignalStrengthInDBm = -60,
			});
		}
	}
}
