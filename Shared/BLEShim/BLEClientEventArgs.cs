/*
 * Plain event-argument classes, each an EventArgs subclass with only settable auto-properties and
 * no checks or behavior, carrying the details of BLE client events: advertisements, connects,
 * disconnects, discovery, errors, log messages and write responses.
 */
using System;

namespace com.PrineRex.Shared.BLEShim
{
	public class BleclientAdvertisementEventArgs : EventArgs
	{
		public string ServerId { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Held as one string, not a collection, so its format is set by whatever fills it.
		/// </summary>
		public string ServiceUuids { get; set; }
		public bool IsConnectable { get; set; }
		public int Rssi { get; set; }
	}//Advertisement
	public class BleclientConnectedEventArgs : EventArgs
	{
		public int StatusCode { get; set; }
		public string Description { get; set; }
	}//Connected
	public class BleclientDisconnectedEventArgs : EventArgs
	{
		public int StatusCode { get; set; }
		public string Description { get; set; }
	}//Disconnected
	/// <summary>
	/// Service, characteristic and descriptor ids are separate strings, so one type can describe a
	/// discovery at any level; any id left unset stays null.
	/// </summary>
	public class BleclientDiscoveredEventArgs : EventArgs
	{
		public string ServiceId { get; set; }
		public string CharacteristicId { get; set; }
		public string DescriptorId { get; set; }
		public string Uuid { get; set; }
		public string Description { get; set; }
	}//Discovered
	public class BleclientErrorEventArgs : EventArgs
	{
		public int ErrorCode { get; set; }
		public string Description { get; set; }
	} //Error
	public class BleclientLogEventArgs : EventArgs
	{
		public int LogLevel { get; set; }
		public string Message { get; set; }
	} //LogEvent
	public class BleclientWriteResponseEventArgs : EventArgs
	{
		public string ServiceId { get; set; }
		public string CharacteristicId { get; set; }
		public int StatusCode { get; set; }
	} //WriteResponse
}//namespace
