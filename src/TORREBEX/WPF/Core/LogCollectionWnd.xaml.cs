/*
 * Shows a consent prompt for collecting user operation logs, offering refuse, agree once and
 * always agree. Each button raises its matching event, when a handler is attached, and then closes
 * the window, so subscribers must attach before the user clicks.
 */
using TORREBEX.WPF.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// LogCollectionWnd.xaml 的交互逻辑
    /// </summary>
    public partial class LogCollectionWnd:HsWindow
    {
        public event RefuseDelegate RefuseEvent;
        public event OnceAgreeDelegate OnceAgreeEvent;
        public event AlwaysAgreeDelegate AlwaysAgreeEvent;

        public LogCollectionWnd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dates are joined into the message exactly as passed, with no formatting or checks. A
        /// null date shows as empty text.
        /// </summary>
        public LogCollectionWnd(string startDt,string endDt):this()
        {
            string message = "本次要收集用户操作日志的时间段是" + startDt + "到" + endDt+ "\n本次进行日志收集完全出于研究目的，不会侵犯到人的隐私和单位泄密，请您放心。";
            this.TB.Text = message;
        }

        /// <summary>
        /// The event is raised before Close, so handlers run while the window is still open.
        /// </summary>
        private void BtnRefuse_Click(object sender, RoutedEventArgs e)
        {
            if (RefuseEvent != null)
                RefuseEvent();
            Close();
        }

        private void BtnOnceAgree_Click(object sender, RoutedEventArgs e)
        {
            if (OnceAgreeEvent != null)
                OnceAgreeEvent();
            Close();
        }

        private void AlwaysAgree_Click(object sender, RoutedEventArgs e)
        {
            if (AlwaysAgreeEvent != null)
                AlwaysAgreeEvent();
            Close();
        }

    }
}
