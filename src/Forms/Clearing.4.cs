using System;

namespace DordaVik.Forms
{
    public partial class Clearing
    {
        private int queryHisSettlementInfo(out string error)
        {
            throw new NotImplementedException("issue 8");
        }

        private int Clearing_Single(out string error)
        {
            throw new NotImplementedException("issue 8");
        }

        private int OthPlcClearing_Single(out string error)
        {
            throw new NotImplementedException("issue 8");
        }

        private int CancleClearing_Single(out string error)
        {
            throw new NotImplementedException("issue 8");
        }

        private int CancleClearing_2802_A(out string error)
        {
            throw new NotImplementedException("issue 8");
        }

        private int OthPlcCheck_Single(out string error)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
