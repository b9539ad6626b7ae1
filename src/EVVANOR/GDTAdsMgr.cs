/*
 * Defines GDTAdsMgr as an AdBase whose Create and Init have empty bodies, so it adds nothing to
 * the dictionary and sets nothing up.
 */
using System.Collections.Generic;

namespace EVVANOR
{
  public  class GDTAdsMgr : AdBase
    {

        public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
        {

        }

        public override void Init()
        {
           
        }
    }
}
