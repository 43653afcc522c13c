// Stand-in for the Final IK asset-store package's AimIK component: it keeps its weight and
// bends nothing.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverAim
    {
        public float IKPositionWeight = 1;
    }

    public class AimIK : Behaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }
}
