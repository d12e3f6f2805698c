using System;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormRegister : Form
    {
        private void AdjustLayout()
        {
            throw new NotImplementedException("[licence]");
        }

        private void UpdateUsageInfo()
        {
            throw new NotImplementedException("[licence]");
        }
    }
}
