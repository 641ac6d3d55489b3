/*
 * Builds a sorted list of localized region display names with no duplicates, taking the region of
 * every specific culture the runtime knows. The list is rebuilt on each read of Names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace CoreLib.Helpers
{
    public class CountryNames
    {
        public static List<string> Names
        {
            get
            {
                List<string> list = new List<string>();
                foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    RegionInfo ri;
                    try
                    {
                        ri = new RegionInfo(ci.Name);
                    }
                    catch (ArgumentException)
                    {
                        // A region such as 419 (Latin America) is no country and has no RegionInfo.
                        continue;
                    }
                    // Several cultures can share one region, so the Contains check keeps a single
                    // entry per display name.
                    if (!list.Contains(ri.DisplayName))
                        list.Add(ri.DisplayName);
                }
                list.Sort();
                return list;
            }
        }
    }
}
