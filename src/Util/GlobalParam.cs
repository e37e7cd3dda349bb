/*
 * Holds the status states, their default texts and colors, and the indicator images used across
 * forms. SetStatus shows a status on a label and enables or disables its button, passing the label
 * text and color to SetMessageStatus.
 */
using System.Drawing;
using System.Windows.Forms;




namespace Util
{
    public static class GlobalParam
    {
        /// <summary>
        /// States a label can show; SetMessageStatus maps each one to a color and a default text.
        /// </summary>
        public enum Status
        {
            Disable,
            None,
            Wait,
            Error,
            ErrorId,
            NoAnswer,
            OK
        }

        public class ResultMessage
        {
            public bool Result { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Read from the resources once, when GlobalParam is first used, so every caller shares the
        /// same Image objects.
        /// </summary>
        public static Image ImageCircleGreen = RFModemConfig.Properties.Resources.circle_green;
        public static Image ImageCircleYellow = RFModemConfig.Properties.Resources.circle_yellow;
        public static Image ImageCircleRed = RFModemConfig.Properties.Resources.circle_red;
        
        public const string NoDataMessage = "<??>";
        public const string SuccessMessage = "<OK>";
        public const string ErrorMessage = "<ошибка>";
        public const string NoAnswerMessage = "<нет ответа>";
        public const string WaitResponseMessage = "<ожидание>";
        public const string StatusMessage = "<статус>";
        public const string ErrorIdMessage = "нет ID";

        /// <summary>
        /// A null uid shows the placeholder, so null gives "ID = '&lt;??&gt;'".
        /// </summary>
        public static string GetInfoId(string uid)
        {
            return $"ID = '{(uid ?? NoDataMessage)}'";
        }

        public static void SetStatus(Button btn, Label label, Status status, string message = null)
        {
            SetMessageStatus(label, status, message);

            // The button stays clickable except while Wait or Disable is shown. The label is
            // greyed out only for Disable.
            btn.Enabled = (status != Status.Wait && status != Status.Disable);
            label.Enabled = (status != Status.Disable);
        }

        public static void SetMessageStatus(Label label, Status status, string message = null)
        {
            // A null message picks the state's default text, while any other message, even an
            // empty one, replaces it. Disable and None look the same: black with the status text.
            // OK is green, Wait is blue, and the three failure states are red.
            switch (status)
            {
                case Status.Disable:
                    label.ForeColor = Color.Black;
                    label.Text = (message == null) ? StatusMessage : message;
                    break;

                case Status.None:
                    label.ForeColor = Color.Black;
                    label.Text = (message == null) ? StatusMessage : message;
                    break;

                case Status.OK:
                    label.ForeColor = Color.Green;
                    label.Text = (message == null) ? SuccessMessage : message;
                    break;

                case Status.Wait:
                    label.ForeColor = Color.Blue;
                    label.Text = (message == null) ? WaitResponseMessage : message;
                    break;

                case Status.Error:
                    label.ForeColor = Color.Red;
                    label.Text = (message == null) ? ErrorMessage : message;
                    break;

                case Status.NoAnswer:
                    label.ForeColor = Color.Red;
                    label.Text = (message == null) ? NoAnswerMessage : message;
                    break;

                case Status.ErrorId:
                    label.ForeColor = Color.Red;
                    label.Text = (message == null) ? ErrorIdMessage : message;
                    break;
            }
        }
    }
}
