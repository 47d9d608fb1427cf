/*
 * Holds the outcome of a new sale: a Result status code plus a message.
 */
namespace UpLive.Entities.NewSale
{
	public class NewSaleResult
	{
		public enum Result
		{
			Error = 0,
			Success = 1,
			EmptyPayload = 2,
			SomeRepeatedLines = 3
		}

		public NewSaleResult()
		{
		}

		public Result Status { get; set; }
		public string Message { get; set; }
	}
}
