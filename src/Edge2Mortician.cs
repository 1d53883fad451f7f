using System.Windows.Forms;
using System.Management;
using Util;
using Setup;
using Util.Browser;

namespace Alvolia
{
    public delegate void CleanAllCompletedDelegate();
    public delegate void BeginEdgeOperationDelegate();
    /// <summary>
    /// Carries whether the Edge operation succeeded.
    /// </summary>
    public delegate void EndEdgeOperationDelegate(bool resultOfOperation);
}
