// Stands in for the far end of the Bluetooth LE radio: DirectSense II probes in range, each
// answering the GATT reads and writes of the probe, sensor and probe control services in the
// byte layouts the probe uses (integers high byte first, readings as a float in host order).
using System;
using System.Text;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace Windows.Devices.Bluetooth
{
	internal sealed class SimulatedProbe
	{
		internal static readonly Guid ProbeService = new Guid("5adcfa03-1ae1-4b75-9667-d56bbad13008");
		static readonly Guid SensorService = new Guid("24cfd5b2-4663-435f-9634-52b08834c61b");
		static readonly Guid ControlService = new Guid("cb016d8a-3d97-11ec-9bbc-0242ac130002");
		static readonly Guid ProbeData = new Guid("e0803ded-165e-44e9-9848-9b2c385ba66c");
		static readonly Guid SensorStructure = new Guid("bcf8341b-ae61-4f9c-a6aa-7107a0694be6");
		static readonly Guid SensorValues = new Guid("70659e6a-e8a4-4ddd-b173-a6bf8781de1d");
		static readonly Guid SensorChannel = new Guid("ce16df8f-90cf-405d-b276-2941f5a036aa");
		static readonly Guid CommandExecute = new Guid("c96dea66-4967-4fed-a49e-82726f2aee70");
		static readonly Guid CommandResponse = new Guid("bc538110-4539-4e37-bc9f-abe6e39a6654");

		const byte StatusOK = 9;
		const byte BatteryOK = 1;
		const byte Ack = 6;

		/// <summary>
		/// One sensor of a probe: its reading swings around Level by Swing over Period seconds.
		/// </summary>
		sealed class Sensor
		{
			internal ushort Code;
			internal byte Unit;
			internal uint GatewaySerial;
			internal float Level;
			internal float Swing;
			internal double Period;
		}

		internal static readonly SimulatedProbe[] InRange =
		{
			new SimulatedProbe(0x00A0C81A4D01, 9, 1901,
				new Sensor { Code = 4, Unit = 4, GatewaySerial = 190101, Level = 650f, Swing = 120f, Period = 60 },
				new Sensor { Code = 0, Unit = 1, GatewaySerial = 190102, Level = 71.5f, Swing = 1.5f, Period = 90 },
				new Sensor { Code = 1, Unit = 3, GatewaySerial = 190102, Level = 38f, Swing = 4f, Period = 150 }),
			new SimulatedProbe(0x00A0C81A4D02, 9, 1902,
				new Sensor { Code = 4, Unit = 4, GatewaySerial = 190201, Level = 900f, Swing = 200f, Period = 75 },
				new Sensor { Code = 0, Unit = 1, GatewaySerial = 190202, Level = 68f, Swing = 1f, Period = 120 },
				new Sensor { Code = 10, Unit = 4, GatewaySerial = 190203, Level = 2f, Swing = 1.5f, Period = 45 }),
		};

		readonly byte _prefix;
		readonly ushort _postfix;
		readonly Sensor[] _sensors;
		readonly DateTime _poweredOn = DateTime.UtcNow;
		readonly object _lock = new object();
		int _channel;
		byte[] _lastCommand = new byte[3];

		SimulatedProbe(ulong address, byte prefix, ushort postfix, params Sensor[] sensors)
		{
			Address = address;
			_prefix = prefix;
			_postfix = postfix;
			_sensors = sensors;
		}

		internal ulong Address { get; }

		internal string Name { get { return "DSII " + _prefix.ToString("00") + "-" + _postfix.ToString("0000"); } }

		/// <summary>
		/// A probe takes one link at a time and stops advertising while linked.
		/// </summary>
		internal bool IsLinked { get; private set; }

		internal bool TryLink()
		{
			lock (_lock)
			{
				if (IsLinked) return false;
				IsLinked = true;
				_channel = 0;
				return true;
			}
		}

		internal void Unlink()
		{
			IsLinked = false;
		}

		internal GattDeviceService[] Services()
		{
			return new[]
			{
				new GattDeviceService(ProbeService, new[] { new GattCharacteristic(this, ProbeData) }),
				new GattDeviceService(SensorService, new[]
				{
					new GattCharacteristic(this, SensorStructure), new GattCharacteristic(this, SensorValues), new GattCharacteristic(this, SensorChannel)
				}),
				new GattDeviceService(ControlService, new[] { new GattCharacteristic(this, CommandExecute), new GattCharacteristic(this, CommandResponse) }),
			};
		}

		internal byte[] Read(Guid characteristic)
		{
			lock (_lock)
			{
				if (characteristic == ProbeData) return Status();
				if (characteristic == CommandResponse)
				{
					byte[] response = new byte[15];
					response[0] = _lastCommand[0];
					response[1] = _lastCommand[1];
					response[2] = Ack;
					return response;
				}
				if (_channel >= _sensors.Length) return null;
				if (characteristic == SensorStructure) return Structure(_channel, _sensors[_channel]);
				if (characteristic == SensorValues) return Reading(_channel, _sensors[_channel]);
				return null;
			}
		}

		/// <summary>
		/// The channel arrives as ASCII decimal digits; a command frame is acknowledged by its id.
		/// </summary>
		internal void Write(Guid characteristic, byte[] value)
		{
			lock (_lock)
			{
				if (characteristic == SensorChannel) _channel = int.Parse(Encoding.ASCII.GetString(value));
				if (characteristic == CommandExecute && value.Length >= 3) _lastCommand = value;
			}
		}

		byte[] Status()
		{
			uint uptime = (uint)(DateTime.UtcNow - _poweredOn).TotalSeconds;
			byte[] status = new byte[10];
			status[0] = _prefix;
			BigEndian(_postfix, status, 1, 2);
			status[3] = StatusOK;
			status[4] = BatteryOK;
			status[5] = (byte)_sensors.Length;
			BigEndian(uptime, status, 6, 4);
			return status;
		}

		static byte[] Structure(int channel, Sensor sensor)
		{
			byte[] structure = new byte[9];
			structure[0] = (byte)channel;
			BigEndian(sensor.Code, structure, 1, 2);
			structure[3] = sensor.Unit;
			structure[4] = StatusOK;
			BigEndian(sensor.GatewaySerial, structure, 5, 4);
			return structure;
		}

		byte[] Reading(int channel, Sensor sensor)
		{
			double seconds = (DateTime.UtcNow - _poweredOn).TotalSeconds;
			float value = sensor.Level + sensor.Swing * (float)Math.Sin(2 * Math.PI * seconds / sensor.Period);
			byte[] reading = new byte[5];
			reading[0] = (byte)channel;
			BitConverter.GetBytes(value).CopyTo(reading, 1);
			return reading;
		}

		static void BigEndian(uint number, byte[] target, int offset, int length)
		{
			for (int i = 0; i < length; i++)
			{
				target[offset + i] = (byte)(number >> (8 * (length - 1 - i)));
			}
		}
	}
}
