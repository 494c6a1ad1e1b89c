namespace com.PrineRex.Shared
{
    /// <summary>
    /// Identifies which JSON dialect a message uses.
    /// </summary>
    public enum JSONFormatType
    {
        Unknown = 0,
        PrineRex = 1,
        ParticlePlus = 2
    }
    /// <summary>
    /// Abstracts the differences in JSON messages across products - so the PrineRex variables and the ParticlePlus variables
    /// do not need to be repeated throughout the app - this can be a single interface, and we can structure the variable so one
    /// is <undefined> and the other valid . All references are then done via this IF. Actually one product use gload and unload, and
    /// the other use  load and unload - abstract that difference as well.
    /// </summary>
    public interface IJSONAttributes
    {
        /// <summary>
        /// Set by the application rather than read from the message, because some particle messages
        /// carry no version.
        /// </summary>
        float current_versionnum { get;  }                                                                              // app establishes this - almost til v3.1 particle product didn't send version informaiton - that is bad!
        string version { get; }                                                                                                     // native    version                         particle versionnum
        string generator { get; }                                                                                                // native    format                             particle version-db
        string error { get; }                                                                                                        // native    error                               particle error
        string api { get; }                                                                                                             // native    api                                    particle api
        string token { get; }                                                                                                       // native    serial                              particle token
        string serialNumber { get; }                                                                                         // native    serial                              particle sysinfo.serial
        string timeStamp { get; }                                                                                                // native    time                                  particle sysinfo.time
        string stationID { get; }                                                                                                  // native    id                                      particle undefined
        string battery { get; }                                                                                                 // native    checkupDate                     particle ingested and sysinfo.checkupDate null accepted
        string status { get; }                                                                                                           // native    status                              particle sysinfo.status
        string statusCode { get; }                                                                                                 // native    status-code                     particle sysinfo.statusCode
        string model { get; }                                                                                                        // native    ProbeType                        particle model    
        string data { get; }                                                                                                             // native    data                                  particle lastmem - could be confusing
        string sensor { get; }                                                                                                       // native    sensor                             particle sensorNumber
        string code { get; }                                                                                                             // native    code                                   particle code
        string unit { get; }                                                                                                               // native    Unit                                   particle unit
        string unitCode { get; }                                                                                                     // native    UnitCode                       particle no equivalent
        string value { get; }                                                                                                           // native    Value                              particle value
        /// <summary>
        /// No mapping is listed for id; stationID covers the native id field.
        /// </summary>
        string id { get; }
        string uptime { get; }                                                                                                         // native    uptime                             particle no equivalent
    }

}
