/*
 * Holds one leaderboard entry for display; isLocalUser becomes true only when the given id matches
 * the signed-in social user's id, and otherwise stays false.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendScore {

	public string name;
	public string id;
	public bool isLocalUser;
	public int score;
	public Sprite picture;
	public bool usingDefaultSprite;

	public FriendScore (string _name, string _id, int _score, Sprite _picture, bool _usingDefaultSprite) {
		name = _name;
		id = _id;
		if (UnityEngine.Social.localUser.id == id) {
			isLocalUser = true;
		}
		score = _score;
		picture = _picture;
		usingDefaultSprite = _usingDefaultSprite;
	}
}
