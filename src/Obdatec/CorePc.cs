/*
 * PC core backend: empty init, all other methods keep base defaults.
 */
using UnityEngine;
using Obdatec.Extend;

namespace Obdatec
{
    class CorePc : CoreBase
    {

        public override void init()
        {


        }
    }
}
