// The game's own class: one row of the stats list. StatsManager spawns a row for each entry of
// Resources Data/stats and gives it the entry's index; the row shows the entry's name and the
// PlayerPrefs int under its "pref" key, as h:mm:ss when its "type" is "time" (seconds).
using UnityEngine;
using SimpleJSON;

public class StatObjectManager : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel valueLabel;

	public void Init (int index)
	{
		JSONNode stat = StatsManager.statJSON["data"]["stats"][index];
		int value = PlayerPrefs.GetInt(stat["pref"].Value, 0);
		nameLabel.text = stat["name"].Value;
		if (stat["type"].Value == "time") {
			valueLabel.text = (value / 3600) + ":" + (value / 60 % 60).ToString("00") + ":" + (value % 60).ToString("00");
		} else {
			valueLabel.text = string.Empty + value;
		}
	}
}
