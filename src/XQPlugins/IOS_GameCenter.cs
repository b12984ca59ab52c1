/*
 * Wraps GameCenterManager behind a lazily created singleton that survives scene loads. The first
 * read of instance builds a GameObject and adds this component, which runs Awake. Awake fills the
 * leaderboard id table and calls GameCenterManager.Init once per process, guarded by the static
 * IsInitialized. Score and achievement calls turn enum values into positions in the id arrays and
 * drop any value past the end.
 */
using UnityEngine;
using SA.Common.Models;

namespace XQPlugins
{
    public class IOS_GameCenter : MonoBehaviour
    {
        /// <summary>
        /// Static, so Init runs once even if more components are created; the id array itself is
        /// per instance.
        /// </summary>
        private static bool IsInitialized = false;

        /// <summary>
        /// Indexed by GameCenterScore: positions 0 and 1 hold the two base leaderboard ids.
        /// </summary>
        private string[] nLeaderBoardIds;
        private string[] nAchievements;

        private static IOS_GameCenter _instance = null;
        public static IOS_GameCenter instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("IOS_GameCenter").AddComponent<IOS_GameCenter>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }
        void Awake()
        {
            if (!IsInitialized)
            {
                nLeaderBoardIds = new string[2] { "grp.AlraTo.Parking3DCity.Score", "grp.AlraTo.Parking3DCity.Stars" };

                GameCenterManager.Init();

                IsInitialized = true;
            }
        }

        public void showLeaderBoard()
        {
            Debug.Log("showLeaderBoard");
            GameCenterManager.ShowLeaderboards();
        }
        public void showAchievements()
        {
            Debug.Log("showAchievements");
            GameCenterManager.ShowAchievements();
        }
        public void reportScore(int score, GameCenterScore index) 
        {
            Debug.Log("******上传分数:" + index + " 分数:" + score);
            // The enum value is used as the array index; values of 2 or above are dropped without
            // reporting.
            if ((int)index >= nLeaderBoardIds.Length)
                return;
            GameCenterManager.ReportScore(score, nLeaderBoardIds[(int)index], 0);
        }
        public void submitAchievement(float percent, GameCenterAchievement index) 
        {
            Debug.Log("******上传成就:" + index + " 百分比:" + percent);
            if (nAchievements == null || (int)index >= nAchievements.Length)
                return;
            // percent is a fraction, so 0.5 is sent as 50.
            GameCenterManager.SubmitAchievement(percent * 100, nAchievements[(int)index], false);
        }
        public void submitAchievement(GameCenterAchievement index) 
        {
            Debug.Log("******上传成就:" + index);
            if (nAchievements == null || (int)index >= nAchievements.Length)
                return;
            // Reports the achievement as fully complete (100).
            GameCenterManager.SubmitAchievement(100, nAchievements[(int)index], false);
        }
        public void resetAchievements()
        {
            GameCenterManager.ResetAchievements();
        }
        private void OnScoresListLoaded(Result res)
        {

        }
        private void OnAuthFinished(Result res)
        {
        }
        public void reportScore(int score, GameCenterScore scoreMode, GameMode gameMode)
        {
            if ((int)scoreMode >= nLeaderBoardIds.Length)
                return;

            // The mode suffix selects a per-mode board, e.g. the first id plus "InKids" for
            // GameMode.Kids.
            string nLeaderBoardId = modeToString(scoreMode, gameMode);
            GameCenterManager.ReportScore(score, nLeaderBoardId, 0);
        }
        /// <summary>
        /// The caller checks scoreMode bounds; a GameMode without a case returns the base id
        /// unchanged.
        /// </summary>
        private string modeToString(GameCenterScore scoreMode, GameMode gameMode)
        {
            string str = nLeaderBoardIds[(int)scoreMode];
            switch (gameMode)
            {
                case GameMode.Normal:
                    str += "InNormal";
                    break;
                case GameMode.Kids:
                    str += "InKids";
                    break;
                case GameMode.Fun:
                    str += "InFun";
                    break;
                case GameMode.Baby:
                    str += "InBaby";
                    break;
                case GameMode.ModeNUM:
                    str += "InTotal";
                    break;
            }
            return str;
        }
    }
}
