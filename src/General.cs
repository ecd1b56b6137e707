/*
 * Reports whether the code runs inside a visual designer, by checking whether the license
 * manager's usage mode is design time.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace GeneralSources
{
    class General
    {
        internal static bool IsDesignMode()
        {
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
            {
                return true;
            }
            return false;
        }
    }
}
