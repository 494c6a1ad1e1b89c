/*
 * Shares one Bluetooth LE advertisement watcher among all subscribed Bleclient instances and
 * records each advertiser's address type for later connects. Subscribe and Unsubscribe keep a
 * reference count under _gate, so the watcher starts with the first subscriber and stops when the
 * last one leaves. OnReceived builds one event object per advertisement and passes it to a
 * snapshot of the subscribers. A process-wide claim set allows at most one connection attempt per
 * ServerId, and TryGetAddress turns a ServerId back into a numeric address plus the learned
 * address type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;

namespace com.PrineRex.Shared.BLEShim;

/// <summary>
/// Process-wide multiplexer over one BluetoothLEAdvertisementWatcher,
/// shared by every subscribed Bleclient.
/// </summary>
static class AdvertisementHub
{
   static readonly object _gate = new();
   static readonly List<Bleclient> _subscribers = new();
   static BluetoothLEAdvertisementWatcher _watcher;
   /// <summary>
   /// Always equals the number of entries in _subscribers, because a duplicate subscription returns
   /// before the increment.
   /// </summary>
   static int _refCount;

   // Address type learned from advertisements, consumed at connect time.
   static readonly ConcurrentDictionary<string, BluetoothAddressType>
      _addrTypes = new(StringComparer.OrdinalIgnoreCase);

   // ServerIds with an in-flight or active connection.
   static readonly ConcurrentDictionary<string, byte> _claims
      = new(StringComparer.OrdinalIgnoreCase);

   internal static void Subscribe(Bleclient c, bool activeScanning)
   {
      lock (_gate)
      {
         if (_subscribers.Contains(c)) return;
         _subscribers.Add(c);
         if (_watcher == null)
         {
            // The watcher is created only once, so its scanning mode comes from the first
            // subscriber and later activeScanning values are not applied.
            _watcher = new BluetoothLEAdvertisementWatcher
            {
               ScanningMode = activeScanning
                  ? BluetoothLEScanningMode.Active
                  : BluetoothLEScanningMode.Passive,
            };
            _watcher.Received += OnReceived;
         }
         if (_refCount++ == 0)
         {
            // A failed Start is swallowed but _refCount stays raised, so Start is not tried again
            // until every subscriber has left.
            try { _watcher.Start(); } catch { /* BT radio off: no scan, no events */ }
         }
      }
   }

   internal static void Unsubscribe(Bleclient c)
   {
      lock (_gate)
      {
         if (!_subscribers.Remove(c)) return;  // idempotent
         if (--_refCount <= 0)
         {
            _refCount = 0;
            // The watcher and its Received handler are kept, and the next first subscriber
            // restarts this same instance.
            try { _watcher?.Stop(); } catch { }
         }
      }
   }

   internal static bool TryClaim(string serverId)     => _claims.TryAdd(serverId, 0);
   internal static void ReleaseClaim(string serverId)
   { if (serverId != null) _claims.TryRemove(serverId, out _); }

   internal static bool TryGetAddress(string serverId, out ulong address,
                                      out BluetoothAddressType type)
   {
      address = 0; type = BluetoothAddressType.Public;
      if (string.IsNullOrWhiteSpace(serverId)) return false;
      // For example, "01:23:45:67:89:AB" becomes "0123456789AB" and is parsed as hex.
      // FormatServerId then rewrites it as twelve uppercase digits, so it matches the keys that
      // OnReceived writes.
      var hex = serverId.Replace(":", "").Replace("-", "").Trim();
      if (!ulong.TryParse(hex, NumberStyles.HexNumber,
                          CultureInfo.InvariantCulture, out address))
         return false;
      // Default Public when no advertisement was seen
      type = _addrTypes.TryGetValue(Bleclient.FormatServerId(address), out var t)
         ? t : BluetoothAddressType.Public;
      return true;
   }

   static void OnReceived(BluetoothLEAdvertisementWatcher _,
                          BluetoothLEAdvertisementReceivedEventArgs args)
   {
      var sid = Bleclient.FormatServerId(args.BluetoothAddress);
      // Each advertisement overwrites the entry for its address, and no code shown here removes
      // entries.
      _addrTypes[sid] = args.BluetoothAddressType;  // learn BEFORE connect

      var e = new BleclientAdvertisementEventArgs
      {
         ServerId      = sid,
         Name          = args.Advertisement?.LocalName ?? "",
         ServiceUuids  = args.Advertisement == null ? "" :
            string.Join(",", System.Linq.Enumerable.Select(
               args.Advertisement.ServiceUuids, g => g.ToString("D").ToLowerInvariant())),
         IsConnectable = args.IsConnectable,
         Rssi          = args.RawSignalStrengthInDBm,
      };

      Bleclient[] subs;
      // Copying under the lock lets the handlers run without holding _gate.
      lock (_gate) { subs = _subscribers.ToArray(); }
      foreach (var s in subs) s.RaiseAdvertisement(e);
   }
}
