/*
 * Wraps the WinRT Bluetooth LE and GATT APIs in a blocking client that reports through events.
 * Scanning goes through AdvertisementHub, which forwards advertisements while _scanning is set.
 * Connect claims the ServerId, then on a background task resolves the device, enumerates services
 * uncached, opens a GattSession and moves these into fields guarded by _connGate. Each failure
 * releases the claim and is reported through both OnError and OnConnected. Discover must follow a
 * successful connect to fill _chars, because ReadValue, WriteValue and PostValue look
 * characteristics up only there and do nothing when the key is absent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace com.PrineRex.Shared.BLEShim;

/// <summary>
/// BLE client over the WinRT Bluetooth APIs. GATT operations block up to
/// their timeout; advertisements, connection results and errors are
/// raised as events.
/// </summary>
public sealed class Bleclient : IDisposable
{
   public string RuntimeLicense { get; set; }

   public bool ActiveScanning { get; set; } = true;

   // Operation timeouts below this floor are clamped.
   public const int MinOperationTimeoutMs = 2000;
   /// <summary>
   /// Setting 500 stores 2000 and logs the clamp when logging is on, while values of 2000 or more
   /// are stored as given. Read, write and post use this value, and connect and discover use their
   /// own constants.
   /// </summary>
   public int Timeout
   {
      get => _timeoutMs;
      set
      {
         var v = value < MinOperationTimeoutMs ? MinOperationTimeoutMs : value;
         if (v != value)
            Log($"Timeout {value}ms clamped to {v}ms (WinRT floor).");
         _timeoutMs = v;
      }
   }
   int _timeoutMs = 5000;
   public const int ConnectTimeoutMs  = 15000;
   public const int DiscoverTimeoutMs = 20000;
   int _logLevel;
   volatile bool _scanning;
   string _claimedServerId;

   readonly object _connGate = new();
   readonly ConcurrentDictionary<string, GattCharacteristic> _chars
      = new(StringComparer.OrdinalIgnoreCase);
   BluetoothLEDevice _device;
   GattSession _session;
   readonly List<GattDeviceService> _services = new();

   // Callers pass "LogLevel=1" style parameters; only LogLevel matters.
   public void Config(string cfg)
   {
      // For "LogLevel=2", the text after the nine-character prefix, "2", is parsed. An unparsable
      // value sets _logLevel to 0, which turns logging off, and any other string leaves it
      // unchanged.
      if (cfg != null && cfg.StartsWith("LogLevel=", StringComparison.OrdinalIgnoreCase))
         int.TryParse(cfg.Substring(9), out _logLevel);
   }

   public event EventHandler<BleclientAdvertisementEventArgs>   OnAdvertisement;
   public event EventHandler<BleclientConnectedEventArgs>       OnConnected;
   public event EventHandler<BleclientDisconnectedEventArgs>    OnDisconnected;
   public event EventHandler<BleclientDiscoveredEventArgs>      OnDiscovered;
   public event EventHandler<BleclientErrorEventArgs>           OnError;
   public event EventHandler<BleclientLogEventArgs>             OnLog;
   public event EventHandler<BleclientWriteResponseEventArgs>   OnWriteResponse;

   /// <summary>
   /// Twelve uppercase hex digits, zero-padded: address 0x1A2B gives "000000001A2B".
   /// AdvertisementHub keys its address-type table with this form.
   /// </summary>
   internal static string FormatServerId(ulong address) => address.ToString("X12");
   /// <summary>
   /// Normalising both parts makes lookups ignore braces, outer spaces and case: "{ABC}" and " Def"
   /// give "abc|def", matching the lowercase D-format UUIDs that Discover stores.
   /// </summary>
   static string Key(string serviceId, string charId)
      => Norm(serviceId) + "|" + Norm(charId);

   static string Norm(string s)
   {
      return (s ?? "").Trim().Trim('{', '}').ToLowerInvariant();
   }

   public void StartScanning(string serviceUuidFilter)
   {
      // Set before subscribing, so advertisements delivered during Subscribe are not dropped by
      // RaiseAdvertisement.
      _scanning = true;
      // serviceUuidFilter is accepted but not applied as a watcher filter;
      // every advertisement is reported.
      AdvertisementHub.Subscribe(this, ActiveScanning);
   }

   public void StopScanning()
   {
      _scanning = false;
      AdvertisementHub.Unsubscribe(this);
   }

   internal void RaiseAdvertisement(BleclientAdvertisementEventArgs e)
   {
      // The hub can still deliver an advertisement from a snapshot taken before StopScanning, and
      // this flag drops it.
      if (!_scanning) return;
      try { OnAdvertisement?.Invoke(this, e); } catch { }
   }

   public void Connect(string serverId)
   {
      // One client = one link: a ServerId that is already claimed is ignored.
      if (!AdvertisementHub.TryClaim(serverId)) return;
      // Remembered so that Fail and Disconnect release the same claim. The connection work runs on
      // a thread-pool task, and Connect returns at once.
      _claimedServerId = serverId;
      _ = Task.Run(async () =>
      {
         BluetoothLEDevice dev = null;
         GattSession session = null;
         try
         {
            if (!AdvertisementHub.TryGetAddress(serverId, out var addr, out var type))
            { Fail(1, "Unparseable ServerId: " + serverId); return; }

            // One 15-second budget covers resolving the device, enumerating services and opening
            // the session. When it expires, an OperationCanceledException is thrown and reported
            // as code 5.
            using var cts = new CancellationTokenSource(ConnectTimeoutMs);
            dev = await BluetoothLEDevice
               .FromBluetoothAddressAsync(addr, type).AsTask(cts.Token).ConfigureAwait(false);
            if (dev == null) { Fail(2, "FromBluetoothAddressAsync returned null"); return; }

            // Uncached => triggers service discovery and marks the device connected
            var svc = await dev.GetGattServicesAsync(BluetoothCacheMode.Uncached)
               .AsTask(cts.Token).ConfigureAwait(false);
            if (svc.Status != GattCommunicationStatus.Success)
            { Fail(3, "Service enumeration failed: " + svc.Status); return; }
            // Success requires both: services enumerated and the link up.
            if (dev.ConnectionStatus != BluetoothConnectionStatus.Connected)
            { Fail(4, "Services enumerated but link not up"); return; }

            session = await GattSession.FromDeviceIdAsync(dev.BluetoothDeviceId)
               .AsTask(cts.Token).ConfigureAwait(false);
            // Asks the system to keep the link open while the session is held.
            session.MaintainConnection = true;

            lock (_connGate)
            {
               _device = dev; _session = session;
               _services.Clear(); _services.AddRange(svc.Services);
            }
            // Clearing the locals stops the finally block from disposing objects the fields now
            // own. On any earlier exit, the finally block disposes whatever was created.
            dev = null; session = null;  // ownership moved into fields
            // Attached only after success. Disconnect detaches it before disposing, so a local
            // disconnect raises no OnDisconnected.
            _device.ConnectionStatusChanged += OnDeviceConnectionStatusChanged;
            Log($"Connected to {serverId}");
            // StatusCode 0 marks success, and failures reach this same event with codes 1 to 6
            // through Fail.
            try { OnConnected?.Invoke(this, new BleclientConnectedEventArgs { StatusCode = 0 }); } catch { }
         }
         catch (OperationCanceledException)
         { Fail(5, $"Connect timed out after {ConnectTimeoutMs}ms"); }
         catch (Exception ex) { Fail(6, ex.Message); }
         finally
         {
            if (dev != null) { try { dev.Dispose(); } catch { } }
            if (session != null) { try { session.Dispose(); } catch { } }
         }
      });
   }

   void Fail(int code, string desc)
   {
      // Release before the event so an immediate re-connect to the same
      // ServerId is not bounced by the claim.
      AdvertisementHub.ReleaseClaim(_claimedServerId);
      _claimedServerId = null;
      RaiseError(code, desc);
      // Failures are also reported through OnConnected, with the error code.
      try
      {
         OnConnected?.Invoke(this, new BleclientConnectedEventArgs
         { StatusCode = code, Description = desc });
      }
      catch { }
   }

   void OnDeviceConnectionStatusChanged(BluetoothLEDevice sender, object _)
   {
      // Only the change to Disconnected is reported, always with StatusCode 0, whatever the cause.
      if (sender.ConnectionStatus == BluetoothConnectionStatus.Disconnected)
      {
         try
         {
            OnDisconnected?.Invoke(this, new BleclientDisconnectedEventArgs
            {
               StatusCode  = 0,
               Description = "Peer disconnected",
            });
         }
         catch { /* consumer callback errors must not propagate into WinRT stack */ }
      }
   }

   public void Disconnect()
   {
      BluetoothLEDevice dev; GattSession session;
      GattDeviceService[] svcs;
      // Fields are swapped out under the lock and disposed outside it, so concurrent callers take
      // either the old set or the empty state.
      lock (_connGate)
      {
         dev = _device; _device = null;
         session = _session; _session = null;
         svcs = _services.ToArray(); _services.Clear();
         // Clearing _chars turns later reads, writes and posts into no-ops until Discover runs on
         // a new connection.
         _chars.Clear();
      }
      if (dev != null)
      {
         try { dev.ConnectionStatusChanged -= OnDeviceConnectionStatusChanged; } catch { }
      }
      // Disposal runs services first, then the session, then the device, and each failure is
      // ignored.
      foreach (var s in svcs) { try { s.Dispose(); } catch { } }
      if (session != null)
      {
         try { session.Dispose(); } catch { }
      }
      if (dev != null)
      {
         try { dev.Dispose(); } catch { }
      }
      AdvertisementHub.ReleaseClaim(_claimedServerId);
      _claimedServerId = null;

      // Forces a full collection and waits for pending finalizers before Disconnect returns.
      System.GC.Collect();
      System.GC.WaitForPendingFinalizers();
   }

   public void Discover(string serviceUuid, string characteristicUuid,
                        bool includeDescriptors, string descriptorUuid)
   {
      BluetoothLEDevice dev; GattDeviceService[] svcs;
      lock (_connGate) { dev = _device; svcs = _services.ToArray(); }
      // Needs a prior successful Connect; otherwise only OnError is raised and nothing is
      // discovered.
      if (dev == null) { RaiseError(-1, "Discover called while not connected"); return; }

      try
      {
         // Connect normally fills the list. It is empty here only if that enumeration found no
         // services, and then services are enumerated again uncached.
         if (svcs.Length == 0)
         {
            var r = Run(dev.GetGattServicesAsync(BluetoothCacheMode.Uncached), DiscoverTimeoutMs);
            if (r.Status != GattCommunicationStatus.Success)
            { RaiseError((int)r.Status, $"Service discovery failed: {r.Status}"); return; }
            svcs = r.Services.ToArray();
            lock (_connGate) { _services.Clear(); _services.AddRange(svcs); }
         }

         foreach (var s in svcs)
         {
            // Each service is opened on its own, and a denied service is reported and skipped
            // while the rest continue.
            var access = Run(s.RequestAccessAsync(), DiscoverTimeoutMs);
            if (access != DeviceAccessStatus.Allowed)
            { RaiseError(-2, $"Access denied for service {s.Uuid}: {access}"); continue; }
            GattCharacteristicsResult cr = null;
            // Up to three uncached attempts, 150 ms apart, and a service whose characteristics
            // never enumerate is skipped without an error event. A timeout instead throws and ends
            // the whole discovery as code -3.
            for (int attempt = 0; attempt < 3 && cr == null; attempt++)
            {
               var r = Run(s.GetCharacteristicsAsync(BluetoothCacheMode.Uncached), DiscoverTimeoutMs);
               if (r.Status == GattCommunicationStatus.Success) cr = r;
               else Thread.Sleep(150);
            }
            if (cr == null) continue;

            var sid = s.Uuid.ToString("D").ToLowerInvariant();
            foreach (var c in cr.Characteristics)
            {
               var cid = c.Uuid.ToString("D").ToLowerInvariant();
               // Overwrites any earlier entry, so rediscovery refreshes the cached handle.
               // DescriptorId is always reported empty because descriptors are not enumerated.
               _chars[Key(sid, cid)] = c;
               try
               {
                  OnDiscovered?.Invoke(this, new BleclientDiscoveredEventArgs
                  {
                     ServiceId        = sid,
                     CharacteristicId = cid,
                     DescriptorId     = "",
                     Uuid             = cid,
                     Description      = c.UserDescription ?? "",
                  });
               }
               catch { }
            }
         }
      }
      catch (OperationCanceledException) { RaiseError(-3, "Discover timed out"); }
      catch (Exception ex) { RaiseError(-4, ex.Message); }
   }

   public byte[] ReadValue(string serviceId, string characteristicId, string descriptorId)
   {
      // The lookup uses only the service and characteristic IDs, and descriptorId is not used.
      // Null means an unknown characteristic, a non-success GATT status or a timeout.
      if (!_chars.TryGetValue(Key(serviceId, characteristicId), out var c)) return null;
      try
      {
         var r = Run(c.ReadValueAsync(BluetoothCacheMode.Uncached), _timeoutMs);
         if (r.Status != GattCommunicationStatus.Success) return null;
         return r.Value.ToArray();
      }
      catch (OperationCanceledException) { return null; }  // caller probe timeout, not a fault
      catch (Exception ex) { RaiseError(-5, ex.Message); return null; }
   }

   public void WriteValue(string serviceId, string characteristicId,
                          string descriptorId, byte[] value)
   {
      if (!_chars.TryGetValue(Key(serviceId, characteristicId), out var c)) return;
      try
      {
         // Blocks for up to Timeout. The GATT status, successful or not, goes to OnWriteResponse
         // as an integer, while a timeout raises neither that event nor OnError.
         var status = Run(c.WriteValueAsync(
            (value ?? Array.Empty<byte>()).AsBuffer(),
            GattWriteOption.WriteWithResponse), _timeoutMs);
         try
         {
            OnWriteResponse?.Invoke(this, new BleclientWriteResponseEventArgs
            {
               ServiceId        = serviceId,
               CharacteristicId = characteristicId,
               StatusCode       = (int)status,
            });
         }
         catch { }
      }
      catch (OperationCanceledException) { }
      catch (Exception ex) { RaiseError(-6, ex.Message); }
   }

   public void PostValue(string serviceId, string characteristicId, byte[] value)
   {
      if (!_chars.TryGetValue(Key(serviceId, characteristicId), out var c)) return;
      try
      {
         // No response event is raised, and only exceptions other than a timeout reach OnError, as
         // code -7.
         Run(c.WriteValueAsync(
            (value ?? Array.Empty<byte>()).AsBuffer(),
            GattWriteOption.WriteWithoutResponse), _timeoutMs);
      }
      catch (OperationCanceledException) { }
      catch (Exception ex) { RaiseError(-7, ex.Message); }
   }

   // Blocks on a WinRT operation; it is cancelled after timeoutMs.
   static T Run<T>(IAsyncOperation<T> op, int timeoutMs)
   {
      // The token cancels the awaited task after timeoutMs, and the resulting
      // OperationCanceledException reaches the caller. Each public method catches it apart from
      // other failures.
      using var cts = new CancellationTokenSource(timeoutMs);
      return op.AsTask(cts.Token).ConfigureAwait(false).GetAwaiter().GetResult();
   }

   void Log(string msg)
   {
      // Messages are dropped unless Config set a positive LogLevel, and the configured level is
      // sent with every message.
      if (_logLevel <= 0) return;
      try { OnLog?.Invoke(this, new BleclientLogEventArgs { LogLevel = _logLevel, Message = msg }); }
      catch { /* consumer callback errors must not propagate into WinRT stack */ }
   }

   void RaiseError(int code, string desc)
   {
      try { OnError?.Invoke(this, new BleclientErrorEventArgs { ErrorCode = code, Description = desc }); }
      catch { /* consumer callback errors must not propagate into WinRT stack */ }
   }

   /// <summary>
   /// Stops scanning before tearing down the connection. Both steps tolerate repeat calls:
   /// Unsubscribe ignores a client that is absent, and Disconnect finds empty fields.
   /// </summary>
   public void Dispose() { StopScanning(); Disconnect(); }
}
