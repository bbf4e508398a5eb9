using MyFaultServices;
using System.Windows.Forms;

namespace TaldaLor.CityInterfaceAgent
{
    /// <summary>
    /// 单个微服务的详情
    /// </summary>
    public partial class ServiceDetailForm : Form
    {
        public ServiceDetailForm(ServiceBean service)
        {
            InitializeComponent();
            VistaUI.SetVistaTheme(this.listViewDetail);
            this.Text = "服务详情 - " + service.name;
            addRow("服务名称", service.name);
            addRow("服务端口", service.port.ToString());
            addRow("PID", service.pid.ToString());
            addRow("启动时间", service.startTime);
            addRow("状态", service.state);
            addRow("CPU", service.cpu);
            addRow("内存", service.memory);
            addRow("GUID", service.guid);
            addRow("路径", service.path);
        }

        void addRow(string name, string value)
        {
            this.listViewDetail.Items.Add(name).SubItems.Add(value);
        }
    }
}
