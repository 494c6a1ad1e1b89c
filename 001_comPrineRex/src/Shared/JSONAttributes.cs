using com.PrineRex.Shared;
using com.PrineRex.Shared.DSII;
using com.PrineRex.Shared.Translators.JSON_DSII;
using com.PrineRex.Shared.Translators.JSON_Citizen;
using com.PrineRex.SensorTipsWeb;
using com.PrineRex.Shared.Sensors;

using Newtonsoft.Json.Linq;


namespace com.PrineRex.Shared
{
}
