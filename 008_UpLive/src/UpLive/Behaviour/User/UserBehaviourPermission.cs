namespace UpLive.Behaviour.User
{
    /// <summary>
    /// Níveis de permissão (prm_id da prm_permission), comparados com BehaviourUser.permission
    /// </summary>
    public static class UserBehaviourPermission
    {
        public const int SUPERVISOR = 2;
        public const int MASTER = 3;
    }
}
