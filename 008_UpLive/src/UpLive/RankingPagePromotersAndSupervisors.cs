/*
 * Two RankingPage variants that differ only in their title and RankingType: one for promoters and
 * one for supervisors.
 */
namespace UpLive
{

    using UpLive.UI.Pages.Ranking;

    /// <summary>
    /// 	RankingPage class view
    /// </summary>
	public class RankingPagePromoters : RankingPage
	{
		public RankingPagePromoters()
			: base("Ranking dos Promotores", RankingType.Promoter)
		{
		}
	}

	public class RankingPageSupervisors : RankingPage
	{
		public RankingPageSupervisors()
			: base("Ranking dos Supervisores", RankingType.Supervisor)
		{
		}
	}
}
