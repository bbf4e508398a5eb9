// placeholder until the other issues land; the lead deletes it at merge
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    public class FormFilePreviewLog : Form { }
    public class FormTimerRequestConfig : Form { }
    public class FormTimerRequestLog : Form { }
}
