/*
 * Hands out one shared CameraBehaviorRepository, created on the first GetInstance call; the lock
 * stops concurrent first calls from each building their own instance.
 */
namespace CameraBehaviorAddOn
{
    public static class CameraBehaviorRepoService
    {
        private static CameraBehaviorRepository instance = null;
        private static object m_lock = new object();

        public static CameraBehaviorRepository GetInstance()
        {
            lock (m_lock)
            {
                if (instance == null)
                {
                    instance = new CameraBehaviorRepository();
                }
                return instance;
            }
        }
    }
}
