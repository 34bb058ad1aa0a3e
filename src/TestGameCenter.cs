/*
 * Test component that, on start, initializes AchievementManager and authenticates the local user
 * through Social. It then loads that user's achievements and marks each completed one in
 * AchievementManager by its id.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class TestGameCenter : MonoBehaviour {
	public bool success;

	void Start () {
		Debug.Log("Start()");
		AchievementManager.GetInstance().Init();
		Login();
	}

	public void Login() {
		Social.localUser.Authenticate(HandleLogin);
	}

	private void HandleLogin(bool _success) {
		Debug.Log("Login() success = " + _success);
		success = _success;

		// Achievements are requested only after a successful login; on failure, only the flag is
		// recorded.
		if (success) {
			Social.LoadAchievements(HandleAchievementsLoaded);
		}
	}

	private void HandleAchievementsLoaded(IAchievement[] achievements) {
		Debug.Log("HandleAchievementsLoaded() " + achievements.Length);
		foreach(IAchievement achievement in achievements) {
			Debug.Log("   achievement = " + achievement);
			if (achievement.completed) {
				AchievementManager.GetInstance().SetAchievementerCompleteForGameCenter(achievement.id);
			}
		}
	}

	/// <summary>
	/// Logs the description count and each description, and stores nothing.
	/// </summary>
	private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) {
		Debug.Log("HandleAchievementDescriptionsLoaded() " + achievementDescriptions.Length);
		foreach(IAchievementDescription achievementDescription in achievementDescriptions) {
			Debug.Log("   achievementDescription = " + achievementDescription);
		}
	}

	void Update () {
	
	}
}
