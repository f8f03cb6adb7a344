/*
 * Adds a CHECK button to the game view that tests whether every row of the DBName table has a
 * matching sprite in the atlas of SpriteCheck. Each expected name is PrefixName plus the row's
 * name inflected by the chosen method, with a fixed suffix added when hasSuffix is set. Names that
 * are found are applied to the sprite, and missing ones are logged and summed up at the end.
 */
using UnityEngine;
using System.Text;
using Dranorel;
using Dranorel.Utility;

public class DBSpriteChecker : MonoBehaviour {
	public enum InflectorType
	{
		SLUG = 0,
		JOIN_LOWER_CASE = 1,
	}

	public string DBName = "treatments";
	public bool hasSuffix = false;
	
	public string SpriteName;
	public string PrefixName;

	public InflectorType Inflector;
	public UISprite SpriteCheck;

	void OnGUI () {
		SpriteName = SpriteCheck.spriteName;

		if (GUILayout.Button("CHECK")){
			int missingCount = 0;

			// Embedded double quotes are doubled so the table name stays a single quoted
			// identifier.
			var data = WSql.Exec("SELECT id,name FROM \"" + (DBName ?? string.Empty).Replace("\"", "\"\"") + "\"");
			int counter = 0;
			
			var sb = new StringBuilder();
			
			for (counter = 0; counter < data.Count; counter++) {
				var name = data[counter]["name"] as string;
				
				var newSpriteName = PrefixName;
				switch(Inflector){
				case InflectorType.JOIN_LOWER_CASE:
					newSpriteName = PrefixName + name.LowerCaseJoinWord();
					break;
				case InflectorType.SLUG:
					newSpriteName = PrefixName + name.Slug("_");
					break;
				}
				
				if (hasSuffix) {
					newSpriteName += "_2731x1536";
				}
				
				if (SpriteCheck.atlas.GetListOfSprites().Contains(newSpriteName)){
					SpriteCheck.spriteName = newSpriteName;
				} else {
					sb.Append(newSpriteName + "\n");
					Debug.LogWarning("Sprite name "+newSpriteName+" does not exists.");
					missingCount++;
				}
			}

			Debug.Log("Missing count:"+missingCount+"/"+counter+"\nUsing Sprite Sample :"+SpriteCheck.spriteName+"\nMethod Used:"+Inflector.ToString()+"\nPrefix Used:"+PrefixName+"\nDB Relation:"+DBName+"\nMissing list name(s)\n"+ sb.ToString());
		}
	}
}
