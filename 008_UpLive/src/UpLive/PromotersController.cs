namespace UpLive
{
	using Business.Core.Login;
	using PclCommunication.Response;
	using System.Threading.Tasks;

	/// <summary>
	/// No constructor: values come from deserializing the server's answer.
	/// </summary>
	public class PromoterLocationData
	{
		public string Name { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public class PromotersController
	{
		public static async Task<BatchResponse<PromoterLocationData>> GetLocations()
		{
			// Requires a logged-in user, since LoginController.User is read directly.
			return await PromotersRequester.GetLocations(LoginController.User.Id);
		}
	}
}
