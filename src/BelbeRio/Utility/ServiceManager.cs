/*
 * ServiceManager reads the activation service base address from configuration into the static
 * ServiceUrl and sends activation lookups and key installs to the base-class calls CheckActivation
 * and InstallKey. WebConnector also reads that static field to build its URLs, so a ServiceManager
 * must be constructed first or those URLs start with an empty base.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using TALREVIK.DUEngine.UIClasses;
using System;

namespace BelbeRio.Utility
{
    public class ServiceManager : cActManager
    {
        internal static string ServiceUrl = "";

        public ServiceManager()
        {
            try
            {
                // If the config read throws, the exception is logged and ServiceUrl keeps its
                // previous value, which is "" when no instance has set it yet.
                ServiceManager.ServiceUrl = GlobalObjects.GetKeyFromConfig<string>("ServiceURL");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ServiceManager -> GetActivationStatus", ex);
            }
        }

        public CEnumServ.eRetVal GetActivationStatus(ePro ProductId, string sKey, out cRetModel oRetModel)
        {
            CEnumServ.eRetVal eretVal = CEnumServ.eRetVal.FailedUnknown;
            oRetModel = (cRetModel)null;
            try
            {
                // The enum name is appended directly to ServiceUrl with no separator. This differs
                // from WebConnector, which inserts "/" between the base and the function name.
                return this.CheckActivation(ServiceManager.ServiceUrl + eRESTFunctions.FindRegStatusNew.ToString(), sKey, out oRetModel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ServiceManager -> GetActivationStatus", ex);
            }
            // Reached only when the base call throws: the result is then FailedUnknown and
            // oRetModel stays null.
            return eretVal;
        }

        public CEnumServ.eRetVal InstallKey(ePro ProductId, string sKey, int nInstallDays, out cRetModel oRetModel)
        {
            CEnumServ.eRetVal eretVal = CEnumServ.eRetVal.FailedUnknown;
            oRetModel = (cRetModel)null;
            try
            {
                return this.InstallKey(ServiceManager.ServiceUrl + eRESTFunctions.SerialInstallNew.ToString(), sKey, out oRetModel);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ServiceManager -> InstallKey", ex);
            }
            return eretVal;
        }
    }
}
