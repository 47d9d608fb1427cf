namespace UpLive.Mvc.StaState
{
}
