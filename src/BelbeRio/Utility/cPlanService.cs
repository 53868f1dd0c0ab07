/*
 * cPlanService fetches plan pricing for a country and product from the "PlanService" config URL.
 * When that yields nothing, it falls back to a copy stored in the registry and then to a built-in
 * default plan. It sets global checkout, model and gateway settings from the chosen plan and
 * stores that plan back in the registry, so the copy stored in the registry follows the plan in
 * use.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using BelbeRio.Settings;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;

namespace BelbeRio.Utility
{
  public class cPlanService
  {
    internal static string ServiceUrl = "";

    public cPlanService()
    {
      cPlanService.ServiceUrl = GlobalObjects.GetKeyFromConfig<string>("PlanService");
    }

    public PlanInfo oGetDefaultPlan()
    {
      PlanInfo planInfo = (PlanInfo) null;
      try
      {
        // The embedded default uses single-quoted JSON, which Json.NET accepts. If parsing throws,
        // the error is logged and null is returned.
        planInfo = JsonConvert.DeserializeObject<PlanInfo>("{\r\n                                '__type':'PlanPrice:#BelbeRio.Settings', 'success':true, 'stat':0, 'model':2, 'checkout':0, 'gatewayid':1, 'currency':'usd', 'ccode':'IN', 'plans':\r\n                                [ {'CountryCode':'IN','OneYear':0.0,'SixMonth':0.0,'TwoYear':0.0,'discount':0.0,'model':2,\r\n                                'thanks':'','upsell':'','currency':'usd','processor':3,'country':91,'obsolete':'BITD.Scan',\r\n                                'obsolete2':'BITD.Scan','package':'BITD.Scan.None','lifetime':0.0,'noresponse':'','checkout':0,'gatewayid': 1} ]\r\n                            }");
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("GetDefaultPlan", ex);
      }
      return planInfo;
    }

    public PlanInfo GetPlanPrice(int ProductId, string sCountryCode)
    {
      PlanInfo planInfo = (PlanInfo) null;
      try
      {
        WebConnector<string, PlanInfo> webConnector = new WebConnector<string, PlanInfo>();
        // The web request is skipped when no connection is reported, so the lookup goes straight
        // to the registry copy.
        if (NativeWin32Calls.IsConnectionAvailable())
          planInfo = webConnector.GetDataFromWeb(cPlanService.ServiceUrl, string.Empty, string.Format("cnc={0}&pro={1}", (object) sCountryCode, (object) ProductId));
        if (planInfo == null)
        {
            byte[] objByes = GlobalObjects.GetCommonRegValue<byte[]>("PlanInfo", (byte[])null);
          if (objByes != null)
          {
              // If the stored bytes do not deserialize to a PlanInfo, the cast throws and is
              // caught below, and null is returned without reaching the default plan.
              planInfo = (PlanInfo)objByes.ByteArrayToObject();
            if (planInfo == null)
              planInfo = this.oGetDefaultPlan();
          }
          else
            planInfo = this.oGetDefaultPlan();
        }
        GlobalObjects.AppActivationFlow = cEnumsAll.eActivationFlow.CHECKOUTWEB;
        GlobalObjects.CheckOutType = (cEnumsAll.eCheckOutType) planInfo.checkout;
        // model is nullable. If it has no value, .Value throws, the catch logs the error, and the
        // registry write is skipped. The plan is still returned, and the globals assigned above
        // keep their new values.
        GlobalObjects.AppModelType = (cEnumsAll.eAppModelType) planInfo.model.Value;
        GlobalObjects.PaymentGetWay = (cEnumsAll.ePaymentGetWay) planInfo.gatewayid;
        if (planInfo != null)
            GlobalObjects.SetCommonRegValue<byte[]>("PlanInfo", planInfo.ObjectToByteArray(), RegistryValueKind.Binary);
      }
      catch (Exception ex)
      {
        GlobalObjects.AppLogger.LogException("GetPlanPrice", ex);
      }
      return planInfo;
    }

    /// <summary>
    /// Because this enum is nested, cPlanService.eRESTFunctions is a separate type from the
    /// eRESTFunctions that WebConnector takes.
    /// </summary>
    public enum eRESTFunctions
    {
      None,
      PlanPrice,
      ProductScanInfo,
      PaddlePlanPrice,
    }
  }
}
