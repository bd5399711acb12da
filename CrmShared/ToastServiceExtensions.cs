namespace Blazored.Toast.Services
{
    /// <summary>
    /// The (message, heading) form of ShowError and ShowSuccess that the CRM's views call; the
    /// heading, when there is one, stands before the message.
    /// </summary>
    public static class ToastServiceExtensions
    {
        public static void ShowError(this IToastService toastService, string message, string heading)
        {
            toastService.ShowError(WithHeading(message, heading));
        }

        public static void ShowSuccess(this IToastService toastService, string message, string heading)
        {
            toastService.ShowSuccess(WithHeading(message, heading));
        }

        private static string WithHeading(string message, string heading)
        {
            return string.IsNullOrEmpty(heading) ? message : $"{heading}: {message}";
        }
    }
}
