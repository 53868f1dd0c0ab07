/*
 * Chooses which nag screen to show next, based on how many days the application has been installed
 * and how often each screen has already appeared. GetTimerNagNotifier loads the nag configuration
 * from the upgrade XML, or builds a built-in default. GetNagTimerTag turns the day ranges that
 * match the current install age into a flat tag list and, when an Others tag is present, also
 * fills the instance's sub-tag list. The caller holds the tag list as an object and passes it back
 * to GetNagTypeToShow and GetOtherNagTypeToShow, which pick screens round by round by advancing
 * each tag's ShownOccurrence in place. Exceptions are logged and swallowed, and each method
 * returns whatever result it had reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelbeRio.Base;
using BelbeRio.Upgrader;

namespace BelbeRio.NagBase
{
    /// <summary>
    /// Keeps state between calls: the Others sub-tag list lives on the instance, so GetNagTimerTag
    /// must run on the same instance before GetOtherNagTypeToShow can pick anything.
    /// </summary>
    public class cNagBase
    {
        #region Variables

        /// <summary>
        /// Sub-screens of the Others nag type. GetNagTimerTag fills it, and GetNagTypeOtherToShow
        /// advances each entry's ShownOccurrence counter.
        /// </summary>
        List<cNagTimerTagOther> lstNagTimerTagOther;

        #endregion

        #region Constructor
        public cNagBase()
        {
            try
            {
                lstNagTimerTagOther = new List<cNagTimerTagOther>();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG126, ex);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds tags from every day range whose inclusive DayStart..DayEnd contains the install
        /// age. Ranges are visited in configuration order and details within a range by NagOrder.
        /// With the default ranges, day 2 yields Startup, Center, CenterDetail and day 10 yields
        /// Discount, Center, CenterDetail, while day 0 or beyond 365 yields an empty list. A null
        /// range list throws inside the outer try, so the empty list is returned after logging.
        /// </summary>
        public List<cNagTimerTag> GetNagTimerTag(cNagNotifier oNagNotifier)
        {
            List<cNagTimerTag> lstNagTimerTag = null;
            try
            {
                // Get the List NagList Item

                lstNagTimerTag = new List<cNagTimerTag>();
                   
                int DaysInstalled = GlobalObjects.LicManager.regDetails.DaysInstalled;
                // Get the List of NagTimer for the particular days 
                foreach(cNagDayRange oNagDayRange in oNagNotifier.lstNagDateRange)
                {
                    try
                    {
                        if(DaysInstalled >= oNagDayRange.DayStart && DaysInstalled <= oNagDayRange.DayEnd)
                        {
                            foreach (cNagDetails oNagDetails in oNagDayRange.lstNagDetails.OrderBy(X => X.NagOrder))
                            {
                                try
                                {
                                    lstNagTimerTag.Add(new cNagTimerTag() { NagOrder = oNagDetails.NagOrder, NagType = oNagDetails.NagType, Occurrence = oNagDetails.Occurrence, IsValidateCount = oNagDetails.IsValidateCount });
                                }
                                catch(Exception ex)
                                {
                                    GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG127, ex);
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG128, ex);
                    }
                }

                // Only the first Others tag is used: its Occurrence and IsValidateCount are copied
                // into one sub-tag per eNagTypeOthers value.
                cNagTimerTag oNagTimerTag = lstNagTimerTag.FirstOrDefault(X => X.NagType == eNagType.Others);
                if(oNagTimerTag != null)
                {
                    int nOrder = 0;
                    // Enum.GetValues returns values sorted by numeric value, so sub-tags get
                    // NagOrder 1, 2, 3 in that order once the zero value is skipped below. Entries
                    // are appended without clearing the instance list, so each call that finds an
                    // Others tag adds another full set.
                    foreach(eNagTypeOthers ITEM in Enum.GetValues(typeof(eNagTypeOthers)))
                    {
                        try
                        {
                            if (ITEM != default(eNagTypeOthers))
                            {
                                nOrder = nOrder + 1;
                                lstNagTimerTagOther.Add(new cNagTimerTagOther() { NagOrder = nOrder, NagTypeOthers = ITEM, Occurrence = oNagTimerTag.Occurrence, IsValidateCount = oNagTimerTag.IsValidateCount });
                            }
                        }
                        catch(Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG129, ex);
                        }
                    }

                    
                }
                
                return lstNagTimerTag;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG130, ex);
                return lstNagTimerTag;
            }
            finally
            {
                // Clearing the local here does not change what the caller receives, because the
                // list reference was already taken as the return value.
                lstNagTimerTag = null;
            }
        }

        /// <summary>
        /// Uses the NagNotifier section of the deserialized upgrade details. It falls back to
        /// GetDefaultNotifier when deserialization reports failure or the section is null. If an
        /// exception escapes, the result is whatever had been assigned before it, possibly null.
        /// </summary>
        public cNagNotifier GetTimerNagNotifier()
        {
            cNagNotifier oNagNotifier = null;
            cUpgradeDetails  oUpgradeDetails = null;
            try
            {
                if (GlobalObjects.SERIALIZE_DATA.DeserializeObjectFromXML<cUpgradeDetails>(ref oUpgradeDetails, GlobalObjects.GetUpdateXMlPath()))
                {
                    oNagNotifier = oUpgradeDetails.NagNotifier;
                    if(oNagNotifier == null)
                    {
                        oNagNotifier = GetDefaultNotifier();
                    }
                }
                else
                {
                    oNagNotifier = GetDefaultNotifier();
                }
                return oNagNotifier;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG131, ex);
                return oNagNotifier;
            }
            finally
            {
                oNagNotifier = null;
                oUpgradeDetails = null;
            }
            
        }

        /// <summary>
        /// Returns true while at least one tag still reports IsNagTypeShown as false. Any argument
        /// that is not a List&lt;cNagTimerTag&gt;, including null, gives false.
        /// </summary>
        public bool IsNagToShow(object NagTimerTags)
        {
            bool isShow = false;
            try
            {
                if(NagTimerTags is List<cNagTimerTag>)
                {
                    isShow = (NagTimerTags as List<cNagTimerTag>).Count(X => (X.IsNagTypeShown == false)) > 0;
                }
                return isShow;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG132, ex);
                return isShow;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Unwraps the caller's object-typed tag list and delegates to the private overload. The
        /// same list instance is assigned back, with its counters changed in place. A non-list
        /// argument returns None and leaves the object untouched.
        /// </summary>
        public eNagType GetNagTypeToShow(cNagNotifier oNagNotifier, ref object NagTimerTags, int nFoundCount)
        {
            
            eNagType oNagType = eNagType.None;
            try
            {
                if(NagTimerTags is List<cNagTimerTag>)
                {
                    List<cNagTimerTag> lstNagTimerTag = null;

                    lstNagTimerTag = (NagTimerTags as List<cNagTimerTag>);

                    oNagType = GetNagTypeToShow(oNagNotifier, ref lstNagTimerTag, nFoundCount);

                    NagTimerTags = lstNagTimerTag;
                }
                return oNagType;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG130, ex);
                return oNagType;
            }
        }

        /// <summary>
        /// Get Application Discount
        /// </summary>
        public eAppDiscount GetApplicationDiscount(cNagNotifier oNagNotifier)
        {
            // Precedence runs from None, to the notifier-wide AppDiscount, to the first per-source
            // entry whose APPSource equals the UTM source ignoring case. For example, a
            // notifier-wide discount plus a matching source entry returns the entry's value; with
            // no match the notifier-wide value stands. A null notifier throws inside the try, and
            // None is returned.
            eAppDiscount oAppDiscount = eAppDiscount.None;
            try
            {
                if(oNagNotifier.AppDiscount != eAppDiscount.None)
                {
                    oAppDiscount = oNagNotifier.AppDiscount;
                }
                if(oNagNotifier.lstAPPDiscount != null && oNagNotifier.lstAPPDiscount.Count > 0)
                {
                    cAPPDiscount oDiscount = oNagNotifier.lstAPPDiscount.FirstOrDefault(X => string.Equals(X.APPSource, GlobalObjects.GetUTMSource(), StringComparison.OrdinalIgnoreCase));
                    if(oDiscount != null)
                    {
                        oAppDiscount = oDiscount.AppDiscount;
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG133, ex);
            }
            return oAppDiscount;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Built-in configuration used when the upgrade XML gives none: timer enabled, start and
        /// next times read as ints from the DefaultStartTime and DefaultNextTime config keys, no
        /// discount, and the fixed day ranges from GetNagDateRange.
        /// </summary>
        private cNagNotifier GetDefaultNotifier()
        {
            cNagNotifier oNagNotifier = null;
            try
            {
                oNagNotifier = new cNagNotifier();
                oNagNotifier.IsNagTimerEnable = true;
                oNagNotifier.TimerStartTime = GlobalObjects.GetKeyFromConfig<int>("DefaultStartTime");
                oNagNotifier.TimerNextTime = GlobalObjects.GetKeyFromConfig<int>("DefaultNextTime");
                oNagNotifier.AppDiscount = eAppDiscount.None;
                oNagNotifier.lstNagDateRange = new List<cNagDayRange>(GetNagDateRange());
                return oNagNotifier;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG134, ex);
                return oNagNotifier;
            }
            finally
            {
                oNagNotifier = null;
            }
        }

        /// <summary>
        /// Returns three overlapping ranges. Days 1-3 show Startup, days 4-365 show Discount, and
        /// days 1-365 show Center then CenterDetail, each with Occurrence 2. Only Startup and
        /// Discount set IsValidateCount, so only they depend on the caller's found count.
        /// </summary>
        private List<cNagDayRange> GetNagDateRange()
        {
            List<cNagDayRange> lstNagDateRange = null;
            try
            {
                lstNagDateRange = new List<cNagDayRange>();
                cNagDayRange oNagDayRange = new cNagDayRange();
                oNagDayRange.DayStart = 1;
                oNagDayRange.DayEnd = 3;
                oNagDayRange.lstNagDetails = new List<cNagDetails>();
                oNagDayRange.lstNagDetails.Add(new cNagDetails() { NagOrder = 1, NagType = eNagType.Startup, Occurrence = 2, IsValidateCount = true });
                lstNagDateRange.Add(oNagDayRange);

                cNagDayRange oNagDayRange1 = new cNagDayRange();
                oNagDayRange1.DayStart = 4;
                oNagDayRange1.DayEnd = 365;
                oNagDayRange1.lstNagDetails = new List<cNagDetails>();
                oNagDayRange1.lstNagDetails.Add(new cNagDetails() { NagOrder = 1, NagType = eNagType.Discount, Occurrence = 2, IsValidateCount = true });
                lstNagDateRange.Add(oNagDayRange1);

                cNagDayRange oNagDayRange2 = new cNagDayRange();
                oNagDayRange2.DayStart = 1;
                oNagDayRange2.DayEnd = 365;
                oNagDayRange2.lstNagDetails = new List<cNagDetails>();
                oNagDayRange2.lstNagDetails.Add(new cNagDetails() { NagOrder = 1, NagType = eNagType.Center, Occurrence = 2});
                oNagDayRange2.lstNagDetails.Add(new cNagDetails() { NagOrder = 2, NagType = eNagType.CenterDetail, Occurrence = 2 });
                lstNagDateRange.Add(oNagDayRange2);

                return lstNagDateRange;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG135, ex);
                return lstNagDateRange;
            }
            finally
            {
                lstNagDateRange = null;
            }
        }

        /// <summary>
        /// Selects by rounds. Round r visits, in list order, the tags whose ShownOccurrence equals
        /// r, for r from 0 up to the largest Occurrence. A tag already reported as shown jumps to
        /// its Occurrence. Otherwise its counter rises by one, and it is chosen when it needs no
        /// count check or nFoundCount is positive. An empty list makes Max throw, which is logged
        /// and gives None; None also results when no tag is chosen in any round.
        /// </summary>
        private eNagType GetNagTypeToShow(cNagNotifier oNagNotifier, ref  List<cNagTimerTag> lstNagTimerTag, int nFoundCount)
        {
            
            eNagType oNagType = eNagType.None;
            try
            {
                int nMaxOccurrence = lstNagTimerTag.Max(X => X.Occurrence);

                int nNagOccurrence = 0;

                // Example, while IsNagTypeShown stays false, with Startup (validated), Center and
                // CenterDetail all at 0 and nFoundCount 0. The first call, in round 0, bumps
                // Startup to 1 and picks Center. The second call picks CenterDetail. The third
                // call finds nothing left at 0, so round 1 bumps Startup to 2 and picks Center.
                while( nNagOccurrence < nMaxOccurrence)
                {
                    try
                    {
                        // Where is evaluated lazily, so counters changed during this loop decide
                        // whether later tags still match round r.
                        foreach(cNagTimerTag Item in lstNagTimerTag.Where(X => (X.ShownOccurrence == nNagOccurrence)))
                        {
                            try
                            {
                                // Check Nag Type Shown count
                                if(Item.IsNagTypeShown)
                                {
                                    SetTimerTagValue(Item.NagType, ref lstNagTimerTag, true);
                                }
                                else
                                {
                                    if((Item.IsValidateCount ? (nFoundCount > 0) : true))
                                    {
                                        SetTimerTagValue(Item.NagType, ref lstNagTimerTag, false);
                                        oNagType = Item.NagType;
                                        break;
                                    }
                                    else
                                    {
                                        SetTimerTagValue(Item.NagType, ref lstNagTimerTag, false);
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG140, ex);
                            }

                        }
                        // Stops the rounds once a type is chosen, so each call picks at most one
                        // tag.
                        if(oNagType != eNagType.None)
                        {
                            break;
                        }
                    }
                    catch(Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG142, ex);
                    }
                    nNagOccurrence++;
                }
                return oNagType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG130, ex);
                return oNagType;
            }
        }

        /// <summary>
        /// Updates only the first tag with the given NagType, which may not be the tag being
        /// examined if two tags share a type. With IsSetAllOccurrence the counter jumps to
        /// Occurrence, which drops the tag from every remaining round; otherwise it rises by one,
        /// for example from 1 to 2.
        /// </summary>
        private void SetTimerTagValue(eNagType NagType, ref List<cNagTimerTag> lstNagTimerTag, bool IsSetAllOccurrence = false)
        {
            try
            {
                
                foreach(cNagTimerTag Item in lstNagTimerTag)
                {
                    if(Item.NagType == NagType)
                    {
                        int ShownOccurrence = 0;
                        if(IsSetAllOccurrence)
                        {
                            ShownOccurrence = Item.Occurrence;
                        }
                        else
                        {
                            ShownOccurrence = Item.ShownOccurrence + 1;
                        }
                        Item.ShownOccurrence = ShownOccurrence;
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG143, ex);
            }
        }

        
       
        #endregion


        #region Public Methods

        /// <summary>
        /// Converts minutes to milliseconds, so 5 gives 300000. Inputs above 35791 minutes exceed
        /// the int range.
        /// </summary>
        public int SetNagTimerInterval(int nMinuteValue)
        {
            int nMsTimerInterval = 0;
            try
            {
                nMsTimerInterval = 60000 * nMinuteValue;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG144, ex);
            }
            return nMsTimerInterval;
        }

        /// <summary>
        /// Picks the next Others sub-screen, then writes the number of complete passes through the
        /// sub-tags into the first Others tag's ShownOccurrence. For example, counters 2, 2, 1 give
        /// a maximum of 2 but are not all equal, so 1 is written; 2, 2, 2 give 2; all 0 leaves 0.
        /// Without sub-tags or a list argument it returns None and changes nothing.
        /// </summary>
        public eNagTypeOthers GetOtherNagTypeToShow(ref object NagTimerTags)
        {
            eNagTypeOthers eNagTypeOthers = eNagTypeOthers.None;
            try
            {
                int nShownCountTags = 0;
                if(lstNagTimerTagOther != null && lstNagTimerTagOther.Count > 0 && NagTimerTags is List<cNagTimerTag>)
                {
                    eNagTypeOthers = GetNagTypeOtherToShow();
                    try
                    {
                        List<cNagTimerTag> lstnagTags = NagTimerTags as List<cNagTimerTag>;
                        int nMaxShownOccurrence = lstNagTimerTagOther.Max(X => X.ShownOccurrence);
                        if (nMaxShownOccurrence > 0)
                        {
                            nShownCountTags = lstNagTimerTagOther.Count(X => X.ShownOccurrence == nMaxShownOccurrence) == lstNagTimerTagOther.Count ? nMaxShownOccurrence: nMaxShownOccurrence - 1;
                        }
                        foreach (cNagTimerTag nTags in lstnagTags)
                        {
                            try
                            {
                                if (nTags.NagType == eNagType.Others)
                                {
                                    nTags.ShownOccurrence = nShownCountTags;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG145, ex);
                            }
                        }
                        NagTimerTags = lstnagTags;
                    }
                    catch(Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG146, ex);
                    }
                }
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG147, ex);
            }
            return eNagTypeOthers;
        }

        #endregion

       
        #region Private Methods

        /// <summary>
        /// Applies the same round scheme as the main selection to the instance's sub-tags. The
        /// count check asks GetNagTypeItemCount for the sub-type instead of using a caller-supplied
        /// count. An empty list makes Max throw, which is logged and gives None.
        /// </summary>
        private eNagTypeOthers GetNagTypeOtherToShow()
        {
            eNagTypeOthers eNagTypeOthers = eNagTypeOthers.None;
            try
            {
                int nMaxOccurrence = lstNagTimerTagOther.Max(X => X.Occurrence);

                int nNagOccurrence = 0;

                while (nNagOccurrence < nMaxOccurrence)
                {
                    try
                    {
                        foreach (cNagTimerTagOther Item in lstNagTimerTagOther.Where(X => (X.ShownOccurrence == nNagOccurrence)))
                        {
                            try
                            {
                                // Check Nag Type Shown count
                                if (Item.IsNagTypeShown)
                                {
                                    SetTimerTagOtherValue(Item.NagTypeOthers, true);
                                }
                                else
                                {
                                    int nItemCount = GetNagTypeItemCount(Item.NagTypeOthers);

                                    if ((Item.IsValidateCount ? (nItemCount > 0) : true))
                                    {
                                        SetTimerTagOtherValue(Item.NagTypeOthers, false);
                                        eNagTypeOthers = Item.NagTypeOthers;
                                        break;
                                    }
                                    else
                                    {
                                        SetTimerTagOtherValue(Item.NagTypeOthers, false);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG148, ex);
                            }

                        }
                        if (eNagTypeOthers != eNagTypeOthers.None)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG149, ex);
                    }
                    nNagOccurrence++;
                }
                return eNagTypeOthers;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG150, ex);
                return eNagTypeOthers;
            }
        }

        /// <summary>
        /// Get count of the item for particular Nag type
        /// </summary>
        private int GetNagTypeItemCount(eNagTypeOthers eNagTypeOthers)
        {
            int Count = 0;
            try
            {
                switch(eNagTypeOthers)
                {
                    case eNagTypeOthers.None:
                        break;
                    case eNagTypeOthers.Drivers:
                        break;
                    case eNagTypeOthers.Componentes:
                      break;
                }
                return Count;
            }
            catch(Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG151, ex);
                return Count;
            }
        }

        /// <summary>
        /// Mirrors SetTimerTagValue for sub-tags: the first sub-tag of the given type gets either
        /// its full Occurrence or one more shown count.
        /// </summary>
        private void SetTimerTagOtherValue(eNagTypeOthers NagType, bool IsSetAllOccurrence = false)
        {
            try
            {

                foreach (cNagTimerTagOther Item in lstNagTimerTagOther)
                {
                    if (Item.NagTypeOthers == NagType)
                    {
                        int ShownOccurrence = 0;
                        if (IsSetAllOccurrence)
                        {
                            ShownOccurrence = Item.Occurrence;
                        }
                        else
                        {
                            ShownOccurrence = Item.ShownOccurrence + 1;
                        }
                        Item.ShownOccurrence = ShownOccurrence;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException((int)BelbeRio.Base.eLogMsg.MSG152, ex);
            }
        }

        #endregion


    }
}
