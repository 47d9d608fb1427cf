using System;
using telneza.data.model;
using telneza.connectionManager.action;
using ValmeNia;
using System.Threading.Tasks;

namespace UpLive.Requests
{
	/// <summary>
	/// Carrega do servidor as tabelas de referência do aplicativo (permissões, regiões, estados,
	/// cidades, áreas, estações, produtos, faixas de valor, feriados, parâmetros)
	/// </summary>
	public class RequestApp
	{
		const string APP_LOAD = "Apps/load";
		
		public async Task load()
		{
			try
			{
				RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (APP_LOAD, new object [] { }));
				int? errorCode = requestCallback.GetResult <int?> ();
				
				if (errorCode == null)
				{
					ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();
					ModelJSOn.initializeData (data);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
