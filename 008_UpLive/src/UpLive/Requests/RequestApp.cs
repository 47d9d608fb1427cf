using System;
using SQLite;
using telneza.data.model;
using telneza.data.sqlite;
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
		
		void appRequestCallback(ModelJSOn[] jsonData)
		{
			SQLiteConnection db;
			SQLiteData data = new SQLiteData ();
			
			using (db = data.getDb())
			{
				if(jsonData != null)
				{
					foreach(ModelJSOn model in jsonData)
					{
						model.initializeData(db);
					}
				}
			}
		}
		
		public async Task load()
		{
			try
			{
				RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (APP_LOAD, new object [] { }));
				int? errorCode = requestCallback.GetResult <int?> ();
				
				if (errorCode == null)
				{
					ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();
					appRequestCallback (data);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
