/*
 * Shows modal alerts on the shared MainPage using the caption strings declared here. It also turns
 * a ResponseMessage into a warning alert plus a failure flag. Some methods skip the alert while
 * MainPage is null; others call it directly.
 */
using System;
using System.Threading.Tasks;
using PclCommunication.Response.Core;
using Xamarin.Forms;

namespace PclUI.Managers.Alerts
{
    public static class UIAlertManager
    {
        public static string NO                     = "Não";
        public static string OK                     = "ok";
        public static string YES                    = "Sim";
        public static string ERROR                  = "Erro!";
        public static string CANCEL                 = "Cancelar";
        public static string WARNING                = "Aviso!";
        public static string SUCCESS                = "Sucesso!";
        public static string CONFIRMATION           = "Confirmação";

        /// <summary>
        /// Hosts every alert; AlertError, AlertWarning and CheckRequestResult skip showing anything
        /// while it is null.
        /// </summary>
        public static Page  MainPage;

        public static async Task AlertError(string body)
        {
            if (MainPage != null)
                await MainPage.DisplayAlert(ERROR, body, OK);
        }

        public static async Task AlertSuccess(string body)
        {
            await MainPage.DisplayAlert(SUCCESS, body, OK);
        }

        public static async Task AlertWarning(string body)
        {
            if (MainPage != null)
                await MainPage.DisplayAlert(WARNING, body, OK);
        }

        /// <summary>
        /// Returns true when the request failed. A timeout takes precedence over errors and shows a
        /// fixed message; otherwise the first error's message is shown, with a generic fallback
        /// when it is null. A null result counts as success.
        /// </summary>
        public static async Task<bool> CheckRequestResult(this ResponseMessage result)
        {
            var failed = false;

            if (result?.ConnectionTimedOut == true)
            {
                failed = true;
                if (MainPage != null)
                    await MainPage.DisplayAlert(WARNING, "Tempo limite da solicitação atingido", OK);
            }
            else if (result?.HasErrors == true)
            {
                failed = true;
                if (MainPage != null)
                    await MainPage.DisplayAlert(WARNING, result.Errors?[0]?.Message ?? "Falha na solicitação", OK);
            }

            return failed;
        }

        /// <summary>
        /// Resolves true when the user taps the YES button and false for CANCEL.
        /// </summary>
        public static async Task<bool> Confirmation(string message)
        {
            return await MainPage.DisplayAlert(CONFIRMATION, message, YES, CANCEL);
        }
    }
}
