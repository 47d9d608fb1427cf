/*
 * Shows modal alerts and confirmation dialogs on the application's current main page, with fixed
 * Portuguese titles and button labels. Every method goes through
 * Application.Current.MainPage.DisplayAlert, so a main page must be set before any is called;
 * texts for numeric error codes come from UtilErrorMessage.
 */
using System;
using System.Threading.Tasks;
using UpLive.Util.ErrorMessage;
using Xamarin.Forms;

namespace UpLive.UI
{
    public static class UiAlertManager
    {
        public static void init()
        {
        }

        /// <summary>
        /// Without an accept label a one-button alert is shown; otherwise the labels go to
        /// DisplayAlert in accept-then-cancel order, the reverse of this method's parameters, and
        /// which button was chosen is dropped.
        /// </summary>
        public static async Task alert(string title, string body, string buttonCancel, string buttonAccept = null)
        {
            if (buttonAccept == null)
                await Application.Current.MainPage.DisplayAlert(title, body, buttonCancel);
            else
                await Application.Current.MainPage.DisplayAlert(title, body, buttonAccept, buttonCancel);
        }

        public static async Task Warning(string body)
        {
            await Application.Current.MainPage.DisplayAlert("Aviso!", body, "fechar");
        }

        public static async Task alertSuccess(string body)
        {
            await Application.Current.MainPage.DisplayAlert("Sucesso!", body, "ok");
        }

        /// <summary>
        /// Returns void and doesn't await, so the caller goes on at once while the alert, titled
        /// and worded by UtilErrorMessage for the code, stays open.
        /// </summary>
        public static void alertError(int errorCode)
        {
            Application.Current.MainPage.DisplayAlert(UtilErrorMessage.getTitle(errorCode), UtilErrorMessage.getError(errorCode), "fechar");
        }

        public static async Task alertFieldMissing(string fieldName)
        {
            await Application.Current.MainPage.DisplayAlert("Atenção", "Preencha o campo '" + fieldName + "'!", "voltar");
        }

        public static async Task alertFillProperly(string fieldName)
        {
            await Application.Current.MainPage.DisplayAlert("Atenção", "Preencha corretamente o campo '" + fieldName + "'!", "voltar");
        }

        public static async Task alertError(string message)
        {
            await Application.Current.MainPage.DisplayAlert("Erro", message, "fechar");
        }

        public static async Task alertNotConnected()
        {
            await Application.Current.MainPage.DisplayAlert("Falha na conexão!", "Para continuar é preciso estar conectado à Internet...", "ok");
        }

        /// <summary>
        /// Yields true when the user taps "Sim" and false for "Cancelar".
        /// </summary>
        public static async Task<bool> confirmation(string message)
        {
            return await Application.Current.MainPage.DisplayAlert("Confirmação", message, "Sim", "Cancelar");
        }

        public static async Task alertNoData()
        {
            await Application.Current.MainPage.DisplayAlert("Atenção", "Sem dados no período!", "fechar");
        }
    }
}
