/*
 * Looks up a contact phone number for the running product and the pricing country by reading a
 * JSON file from the path that GlobalObjects supplies. sGetPhoneNumber deserializes the file into
 * cPhoneAllNumber and returns empty when the product ID is in the exclusion list. Otherwise it
 * picks that product's phone list, or the general one, and sCommonPhoneNumber selects the entry
 * whose CountryISO matches the upper-cased country code. Any exception in either method is logged
 * and becomes an empty result.
 */
using BelbeRio.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TALREVIK.Model.Common
{
    public class cPhoneNumber
    {
        /// <summary>
        /// Returns an empty string when the file is missing, cannot be read or parsed, the product
        /// is excluded, or no country entry matches; callers cannot tell these cases apart.
        /// </summary>
        public static string sGetPhoneNumber()
        {
            string PhoneNumber = string.Empty;
            cPhoneAllNumber objPhoneAllNumber = null;
            try
            {
                string sModulePath = GlobalObjects.GePhoneNoPath();
                if (System.IO.File.Exists(sModulePath))
                {
                    objPhoneAllNumber = JsonConvert.DeserializeObject<cPhoneAllNumber>(File.ReadAllText(sModulePath));
                    if (objPhoneAllNumber != null)
                    {
                        // Finds the current product ID in the exclusion list; if the JSON has no
                        // excluded_prod array the list is null, this call throws, and the catch
                        // below logs it and returns empty.
                        int nExcludedProdId = objPhoneAllNumber.excluded_prod.FirstOrDefault(X => X == GlobalObjects.GetProductId());
                        if (GlobalObjects.GetProductId() == nExcludedProdId)
                        {
                            return PhoneNumber;
                        }
                        else 
                        {
                            // A matching product entry takes precedence over the general telphone
                            // list: once one matches, its PhoneDetails are used even if they hold
                            // no number for the current country, so in that case there is no
                            // fallback to the general list.
                            Productdetail Product = objPhoneAllNumber.productdetails.FirstOrDefault(X => X.PID == GlobalObjects.GetProductId());
                            if (Product != null && Product.PID == GlobalObjects.GetProductId())
                            {
                                PhoneNumber = sCommonPhoneNumber(Product.PhoneDetails);
                            }
                            else
                            {
                                PhoneNumber = sCommonPhoneNumber(objPhoneAllNumber.telphone);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cPhoneNumber =>  sGetPhoneNumber => GetPhoneNumber Exception", ex);
            }
            return PhoneNumber;
        }

        /// <summary>
        /// Matches by exact, case-sensitive equality against the upper-cased country code, so
        /// entries must store CountryISO in upper case: a code of "de" becomes "DE" and matches
        /// "DE" but not "de". A null list or no match yields an empty string, and the first match
        /// wins among duplicates.
        /// </summary>
        private static string sCommonPhoneNumber(List<Telphone> lstNumbers)
        {
            string PhoneNumber = string.Empty;
            try
            {
                if (lstNumbers != null)
                {
                    Telphone Number = lstNumbers.FirstOrDefault(X => X.CountryISO == GlobalObjects.GetCountryCodeForPrice(true).ToUpper());
                    if (Number != null)
                    {
                        PhoneNumber = Number.Phone;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cPhoneNumber => sCommonPhoneNumber => sCommonPhoneNumber Exception", ex);
            }
            return PhoneNumber;
        }
    }

    public class PhoneDetail
    {
        private string CountryISO1;
        private string Country1;
        private string Phone1;

        public string CountryISO
        {
            get
            {
                return this.CountryISO1;
            }
            set
            {
                this.CountryISO1 = value;
            }
        }

        public string Country
        {
            get
            {
                return this.Country1;
            }
            set
            {
                this.Country1 = value;
            }
        }

        public string Phone
        {
            get
            {
                return this.Phone1;
            }
            set
            {
                this.Phone1 = value;
            }
        }
    }

    /// <summary>
    /// One per-product override: PID is compared with the running product's ID, and PhoneDetails
    /// holds that product's country entries.
    /// </summary>
    public class Productdetail
    {
        private int PID1;
        private List<Telphone> PhoneDetails1;

        public int PID
        {
            get
            {
                return this.PID1;
            }
            set
            {
                this.PID1 = value;
            }
        }

        public List<Telphone> PhoneDetails
        {
            get
            {
                return this.PhoneDetails1;
            }
            set
            {
                this.PhoneDetails1 = value;
            }
        }
    }

    /// <summary>
    /// One country entry: CountryISO is the key sCommonPhoneNumber matches on, and Phone is the
    /// string it returns.
    /// </summary>
    public class Telphone
    {
        private string CountryISO1;
        private string Country1;
        private string Phone1;

        public string CountryISO
        {
            get
            {
                return this.CountryISO1;
            }
            set
            {
                this.CountryISO1 = value;
            }
        }

        public string Country
        {
            get
            {
                return this.Country1;
            }
            set
            {
                this.Country1 = value;
            }
        }

        public string Phone
        {
            get
            {
                return this.Phone1;
            }
            set
            {
                this.Phone1 = value;
            }
        }
    }

    /// <summary>
    /// Root object of the phone-number JSON file; the three property names serve as the JSON keys,
    /// and any key absent from the file leaves its list null.
    /// </summary>
    public class cPhoneAllNumber
    {
        private List<int> excluded_prod1;
        private List<Productdetail> productdetails1;
        private List<Telphone> telphone1;

        public List<int> excluded_prod
        {
            get
            {
                return this.excluded_prod1;
            }
            set
            {
                this.excluded_prod1 = value;
            }
        }

        public List<Productdetail> productdetails
        {
            get
            {
                return this.productdetails1;
            }
            set
            {
                this.productdetails1 = value;
            }
        }

        public List<Telphone> telphone
        {
            get
            {
                return this.telphone1;
            }
            set
            {
                this.telphone1 = value;
            }
        }
    }
}
