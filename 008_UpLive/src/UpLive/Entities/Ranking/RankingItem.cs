/*
 * One named ranking entry with a total and three further integer counts.
 */
namespace UpLive.Entities.Ranking
{
	public class RankingItem
	{
		public string Name { get; set; }
		public int Total { get; set; }
		public int Control { get; set; }
		public int Recharge { get; set; }
		public int PrePaid { get; set; }
	}
}
