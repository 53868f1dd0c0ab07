/*
 * Defines a serializable data contract for plan and pricing data: mostly scalar values, some of
 * them nullable, plus three lists of Plans. Every property carries DataMember, so each one is
 * written and read by a data contract serializer. The class only stores values and has no logic
 * beyond its constructor.
 */
using System;
using System.Collections.Generic;

namespace BelbeRio.Settings
{
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]

    public class PlanInfo
    {
        /// <summary>
        /// The three lists start empty, so code that builds a PlanInfo directly can add to them at
        /// once. DataContractSerializer creates objects without calling this constructor, so a list
        /// missing from the input stays null.
        /// </summary>
        public PlanInfo()
        {
            free_plan = new List<Plans>();
            ex_plan = new List<Plans>();
            plan = new List<Plans>();
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int action { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int checkout { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> model { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ccode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int gatewayid { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Symbol { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string currency { get; set; }

        /// <summary>
        /// Nullable, so null and a price of zero stay distinct.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<decimal> fpdprice { get; set; }

        /// <summary>
        /// Three states: true, false or null when the value is not set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<bool> issplit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriceSeprator { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string backupurl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Plans> free_plan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Plans> ex_plan { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public List<Plans> plan { get; set; }


    }
}
