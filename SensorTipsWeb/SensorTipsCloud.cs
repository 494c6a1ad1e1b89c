using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using System.IO;

using com.PrineRex.Shared.DSII;
using com.PrineRex.Shared.Sensors;

namespace com.PrineRex.SensorTipsWeb
{
    /// <summary>
    /// Plain DTOs filled by Newtonsoft.Json; the property names must match the JSON keys returned
    /// by the service.
    /// </summary>
    public class jCategory
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
        public jFamily Family { get; set; }
    }

    public class jFamily
    { 
            public int FamilyID {get;set;}
            public string FamilyName { get; set; }
     }

    public class jVOC
    {
        public string Name { get; set; }
        public string AltNames { get; set; }
        public string ChemicalSymbol { get; set; }
        public double CorrectionFactor { get; set; }
        public double OSHApel { get; set; }
        public string Sources { get; set; }

        /// <summary>
        /// NaN marks a numeric value the service did not supply, so it cannot be mistaken for a
        /// real 0 factor or limit.
        /// </summary>
        public jVOC()
        {
            Name = "";
            AltNames = null;
            ChemicalSymbol = "";
            CorrectionFactor = double.NaN;
            OSHApel = double.NaN;
            Sources = null;
        }
    }


    /// <summary>
    /// WebAPI For PrineRex Sensor Tips as of 11 October 2017
    /// Returns tips to show on the parent UI so that the parent can show the Tip as a stand-alone page if desired.
    /// </summary>
    public class SensorTipsCloud
    {
        /// <summary>
        /// Family IDs sent to the tip service; the values must match the service's database.
        /// </summary>
        public const int PROBEFAMILYID_SELECT_ANY = 8;
        public const int PROBEFAMILYID_SELECT_ALL = 10;
        public const int CATEGORY_DISCLAIMER = 11;
        public const int CATEGORY_SENSORSPECS = 6;

        public const int PROBEFAMILYID_DS1 = 1;
        public const int PROBEFAMILYID_CLASSICALLINE = 2;
        public const int PROBEFAMILYID_THERMO = 3;
        public const int PROBEFAMILYID_ASRH2 = 4;
        public const int PROBEFAMILYID_FM801 = 5;
        public const int PROBEFAMILYID_LIGHTHOUSE = 6;
        public const int PROBEFAMILYID_AV101 = 7;
        public const int PROBEFAMILYID_DSII = 11;
        public const int PROBEFAMILYID_PM601 = 12;

        //    1 DS1
        //2 Classical Line  
        //  3 Thermo (includes probe only pDR1)
        //4 RH2 (ASRH)
        //5 FM/DM
        //6 Lighthouse PM Series

        //  7 AV101 - was DSII
        //  8 ALL - NO LONGER USED HERE, ANY IS USED
        //11 DSII
        // =================================================

        public static string URL()
        {
            // Base address shared by GetCategories, GetTip and GetCategoriesForTip, which append
            // their own query strings.
            return @"https://tipservice.example/api/SensorTips/";
        }

        /// <summary>
        /// Get a list of the categories found in the database. Given we have no
        /// direct way to link the Probe Model (DS1, TG, CD, etc) to the category Type
        /// we have to rely on a string that the product sends. There is a string defined in
        /// the SensorTips database on the cloud, that give a character code we can
        /// translate to a standard Probe Model Identifier (and the category in the Database
        /// will be the equivalent of all sensors - e.g. category 17 is "DS1"
        /// 
        /// This uses the HttpWebRequest approach
        /// </summary>
        /// <returns></returns>
        public static List<jCategory> GetCategories()
        {
            try
            {
                HttpWebRequest request =
                    (HttpWebRequest)WebRequest.Create(URL());

                request.Method = "GET";
                // Clearing the header keeps the request free of a User-Agent value.
                request.UserAgent = null;   // wolf sync manager uses a randomlyixed user_agent field - so skip this addition

                String responseString = String.Empty;

                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                using (Stream stream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    // The body is a JSON string wrapped in quotes with escaped inner quotes. One
                    // quote is trimmed from each end and then every backslash is removed, so
                    // backslashes inside the data are lost too.
                    String v = reader.ReadToEnd().Trim().TrimStart('"').TrimEnd('"').Replace(@"\", "");
                    return JsonConvert.DeserializeObject<List<jCategory>>(v);
                }
            }
            catch (Exception) { }
            // Any network or parse failure returns null rather than throwing.
            return null;
        }

        /// <summary>
        /// Simple look-up based on the ProbeTypeName and the simple tag strings embedded in many type names
        /// </summary>
        /// <param name="targetname"></param>
        /// <returns></returns>
        /// 
        public static int GetCategoryCode(string targetname)
        {
            try
            {
                // Makes a network call every time. A null list throws inside the try, so the
                // method returns -1. The first category whose name prefixes targetname wins, so
                // the order from the service matters, and an empty name matches everything.
                List<jCategory> jc = GetCategories();
                foreach (jCategory jjc in jc )
                {
                    if (targetname.StartsWith(jjc.CategoryName )) return jjc.CategoryID;
                }
 
            }
            catch (Exception) { }

            return -1;
        }

        /// <summary>
        /// Only the new probe products report product families RIGHT NOW. Other serial numbers will return the 
        /// special value 8 - "ALL" to get a tip for any case where the probe is not known
        /// </summary>
        /// <param name="probename"></param>
        /// <returns></returns>
        public static int GetProbeFamily(string probename )
        {
            try {
                // "DS" is checked first, so any name starting with DS, including DS1-style names,
                // maps to the DSII family. A null probename throws, is caught, and returns 8
                // (Any).
                if (probename.StartsWith("DS"))
                    return PROBEFAMILYID_DSII;

                if (probename.StartsWith("TG")) return PROBEFAMILYID_DS1; //  TG - is DS 1
                if (probename.StartsWith("IQ")) return PROBEFAMILYID_DS1; // 
                if (probename.StartsWith("AS")) return PROBEFAMILYID_DS1; // AS
                if (probename.StartsWith("CD")) return PROBEFAMILYID_DS1; // CDD
                if (probename.StartsWith("RH")) return PROBEFAMILYID_DS1; // RH - is DS 1
                if (probename.StartsWith("VOC")) return PROBEFAMILYID_DS1; // VOC - is DS 1

                if (probename.StartsWith("PC-")) return PROBEFAMILYID_LIGHTHOUSE; // Lighthouse has particle count - - covers PC-5 and PC-7 // was 101
                if (probename.StartsWith("Internal")) return PROBEFAMILYID_AV101;   // AV - 101// internal
                if (probename.StartsWith("ZephyrLDP")) return PROBEFAMILYID_AV101;   // AV - ZephyrLDP

                if (probename.StartsWith("pDR")) return PROBEFAMILYID_THERMO; 
            }
            catch { }

            return PROBEFAMILYID_SELECT_ANY;
        }

        /// <summary>
        /// Families offered for selection. Thermo, FM801 and PM601 are not included.
        /// </summary>
        public static List<int> GetProbeFamilies()
        {
//            1 DS1
//2 Classical Line
//3 Thermo(includes probe only pDR1)
//4 RH / ASRH2
//5 FM801 / DSFM8012 (temp and RH)
//6 Sho Can Series / Lighthouse PM Series
//7 IAQ Internal sensors / AV101
//8- 10 reserved
//11 DSII, DSXM
            return new List<int> {
                PROBEFAMILYID_DSII, 
                PROBEFAMILYID_DS1, 
                PROBEFAMILYID_LIGHTHOUSE,  
                PROBEFAMILYID_AV101, 
                PROBEFAMILYID_CLASSICALLINE, 
                PROBEFAMILYID_ASRH2 
            };
        }

        /// <summary>
        /// Families without a postfix, including Any and All, return null, so callers must handle
        /// null.
        /// </summary>
        public static string GetProbeFamilyPostFix( int family)
        {
            switch( family)
            {
                case PROBEFAMILYID_DSII: return @"DSII";
                case PROBEFAMILYID_DS1: return @"DS";
                case PROBEFAMILYID_LIGHTHOUSE: return @"LH";
                case PROBEFAMILYID_AV101: return @"AV";
                case PROBEFAMILYID_CLASSICALLINE: return @"CL";
                case PROBEFAMILYID_THERMO: return @"TH";
                case PROBEFAMILYID_ASRH2: return @"RH";
            }
            return null;
        }

        public static string GetFamilyName(int f)
        {
            switch (f)
            {
                case PROBEFAMILYID_DSII: return @"DSII/DSXM";
                case PROBEFAMILYID_DS1: return @"DS1";
                case PROBEFAMILYID_LIGHTHOUSE: return @"Particle Meter";
                case PROBEFAMILYID_AV101: return @"AV101";
                case PROBEFAMILYID_CLASSICALLINE: return @"Classical";
                case PROBEFAMILYID_THERMO: return @"Thermo";
                case PROBEFAMILYID_ASRH2: return @"ASRH2";
                case PROBEFAMILYID_FM801: return @"FM801";
                case PROBEFAMILYID_PM601: return @"PM601";
                case PROBEFAMILYID_SELECT_ANY: return @"Any";
                case PROBEFAMILYID_SELECT_ALL: return @"All";
            }
            return "UNKNOWN";
        }

        /// <summary>
        /// Device types 7 and 13 both map to Lighthouse; anything else not listed gives Any (8).
        /// </summary>
        public static int GetProbeFamilyFromDeviceType(int devicetype)
        {
            // 1= Dia 1, 7 = Zephyr, 8 = DSII
            if (devicetype == 8) return PROBEFAMILYID_DSII;
            if (devicetype == 7) return PROBEFAMILYID_LIGHTHOUSE;
            if (devicetype == 13) return PROBEFAMILYID_LIGHTHOUSE;
            return PROBEFAMILYID_SELECT_ANY;

        }
        /// <summary>
        /// Using the cloud API return the string tip associated with a sensor ID
        /// </summary>
        /// <param name="categoryID"></param>
        /// <param name="sensorID"></param>
        /// <returns></returns>
        public static string GetTip(int categoryID, int sensorID, int FamilyID)
        {
            try
            {
                // to share tips for particles by size only use the largest tip - len of 164 0.3 - 0.5 microns
                if ((Sensors.IsParticleCount(sensorID))||(Sensors.IsParticleMass(sensorID)))
                    sensorID = 166;  // len of 0.3-0.5 microns - use that 

                string URL = SensorTipsCloud.URL();
                // The query parameter names here (categoryID, sensorID, FamilyID) differ from
                // those in GetCategoriesForTip (sensor, family).
                string PARAMS  = $"?categoryID={categoryID.ToString()}&sensorID={sensorID.ToString()}&FamilyID={FamilyID.ToString()}";

                HttpWebRequest request =
                    (HttpWebRequest)WebRequest.Create(URL + PARAMS);

                request.Method = "GET";
                request.UserAgent = null;   // wolf sync manager uses a randomlyixed user_agent field - so skip this addition

                String responseString = String.Empty;
  
                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                using (Stream stream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                    return reader.ReadToEnd().Trim()
                        .Replace("\\r","")
                        .Replace("\\n","")
                        .TrimStart('"')       // wow - messy, chops off lol - but only chops one on each end  ""xxx""
                        .TrimEnd('"')
                        .Replace(@"\","")
                    .Replace("<<!!PARTICLEIMAGE!!>>", @"<img src=""http:\\tipcontent.example\tipcontent\ApproximateParticleSizes.jpg"">");
            }
            catch ( Exception) { }

            return null;
        }

        /// <summary>
        /// Given a sensor ID return a list  of the categories containg a link to that sensor
        /// </summary>
        /// <param name="sensorID"></param>
        /// <param name="FamilyID"></param>
        /// <returns></returns>
        public static List<jCategory>GetCategoriesForTip( int sensorID, int FamilyID)
        {
            try
            {
                // to share tips for particles by size only use the largest tip - len of 164 0.3 - 0.5 microns
                if ((Sensors.IsParticleCount(sensorID)) || (Sensors.IsParticleMass(sensorID)))
                    sensorID = 166;  // len of 0.3-0.5 microns - use that 

                string URL = SensorTipsCloud.URL();
                string PARAMS = $"?sensor={sensorID.ToString()}&family={FamilyID.ToString()}";

                HttpWebRequest request =
                    (HttpWebRequest)WebRequest.Create(URL + PARAMS);

                request.Method = "GET";
                request.UserAgent = null;   // wolf sync manager uses a randomlyixed user_agent field - so skip this addition

                String responseString = String.Empty;

                
                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                using (Stream stream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                    return  JsonConvert.DeserializeObject<List<jCategory>>(reader.ReadToEnd().Trim()
                        .TrimStart('"')       // wow - messy, chops off lol - but only chops one on each end  ""xxx""
                        .TrimEnd('"')
                        .Replace(@"\", ""));

            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Download the list of known VOCs for lookup in Sensor Report
        /// </summary>
        public static List<com.PrineRex.SensorTipsWeb.jVOC> GetVOCList()
        {

            try
            {
                // The VOC list uses its own endpoint rather than URL().
                string URL = @"https://tipservice.example/api/VOCList/";

                HttpWebRequest request =
                    (HttpWebRequest)WebRequest.Create(URL );

                request.Method = "GET";
                request.UserAgent = null;   // wolf sync manager uses a randomlyixed user_agent field - so skip this addition

                String responseString = String.Empty;

                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                using (Stream stream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {

                   string  t = reader.ReadToEnd().Trim();

                    // Same unwrapping as GetCategories. Each missing numeric field keeps its NaN
                    // default from the jVOC constructor.
                    return JsonConvert.DeserializeObject<List<com.PrineRex.SensorTipsWeb.jVOC>>(t.Trim()
                        .TrimStart('"')       // wow - messy, chops off lol - but only chops one on each end  ""xxx""
                        .TrimEnd('"')
                        .Replace(@"\", ""));
                    }
            }
            catch { }
            return null;

        }

    }
}
