/*
 * Maps numeric error codes to dialog titles and messages.
 */
namespace UpLive.Util.ErrorMessage
{
	public static class UtilErrorMessage
	{
		public static string getTitle(int errorCode)
		{
			if (errorCode < -8000)
			{
				return "Error";
			}
			
			// Codes -2002, -2001 and -2000 get the login-failure title.
			if (errorCode > -2003 && errorCode < -1999)
			{
				return "Falha de login";
			}
			
			return "Erro";
		}
		
		public static string getError(int errorCode)
		{
			string error= string.Empty;
			
			switch (errorCode)
			{
			// Only -2002 and -2001 have specific messages. -2000 gets the login title but the
			// generic message.
			case -2002 : error = "Usuário e/ou senha inválidos"  ; break;
			case -2001 : error = "Houve um problema ao realizar o login, tente novamente mais tarde...";  break;
			default: error = "Erro desconhecido";  break;
			}
			
			return error;
		}
	}
}
