/*
 * Level data types for JsonUtility, plus an edit-mode preview that builds sprite objects from
 * curData. Answers nest as answer, then block, then emoji, and the options lie in one row. Because
 * of ExecuteInEditMode, Start and the rebuild also run in the editor. LoadSettings separately
 * parses the emoji settings asset into shortNames.
 */
using UnityEngine;
using System;

[Serializable]
public class Emoji
{
    public string emojiName;

}

[Serializable]
public class Block
{
    /// <summary>
    /// Hidden in the Inspector, while the plain emojisString stays editable.
    /// </summary>
    [HideInInspector]
    public Emoji[] emojis;
    public string emojisString;

}

[Serializable]
public class Answer
{
    public Block[] blocks;
}

[Serializable]
public class LevelData
{
    public string question;
    public string[] options;
    public Answer[] answer;

}
[ExecuteInEditMode]
public class Level : MonoBehaviour
{
    public TextAsset levelRaw;
    public TextAsset emojiSettings;
    public string currentLevel;
    public Transform options;
    private int optionsCount;
    public Transform answers;
    public JSONObject shortNames;
    /// <summary>
    /// Created up front so LoadLevel has an object to read; its arrays must be filled, since
    /// LoadLevel reads their Length.
    /// </summary>
    public LevelData curData = new LevelData();
	// Use this for initialization
	void Start ()
    {
        LoadLevel();
	}

    public void LoadSettings()
    {
         shortNames = new JSONObject(emojiSettings.text, maxDepth: -2);
    }
	
    public void LoadLevel()
    {
        Debug.Log("  "+JsonUtility.ToJson(curData));
        var answer=curData.answer;
        // Clears both parents first so that repeated loads don't stack copies.
        Global.Clear(answers);
        Global.Clear(options);
        for(int i=0;i<answer.Length;i++ )
        {
            
            GameObject ans = new GameObject("answer" + i);
            ans.transform.parent = answers;
            for (int j = 0; j < answer[i].blocks.Length; j++)
            {
                var block = new GameObject("Block" + j);
                block.transform.parent = ans.transform;
                for (int k = 0; k < answer[i].blocks[j].emojis.Length; k++)
                {
                    var emojiItem = new GameObject(answer[i].blocks[j].emojis[k].emojiName);
                    emojiItem.transform.parent = block.transform;
                    // Textures load from Resources/EmojisNew by emoji name; the sprite spans the
                    // whole texture with a centred pivot.
                    var q = Resources.Load("EmojisNew/" + answer[i].blocks[j].emojis[k].emojiName) as Texture2D;

                    Sprite s_Sprite = Sprite.Create(q, new Rect(0, 0, q.width, q.height), new Vector2(0.5f, 0.5f));
                    emojiItem.AddComponent<SpriteRenderer>().sprite = s_Sprite;
                    // Blocks sit 10 units apart, emojis 2 apart within a block and answers 2 apart
                    // vertically: answer 1, block 2, emoji 3 lands at (26, 4, 0).
                    emojiItem.transform.position = new Vector3(k * 2 + j * 10, 2 + i * 2, 0);
                }
            }
        }
        var optionsItem = curData.options;
        for (int j = 0; j < optionsItem.Length; j++)
        {
            var emojiItem = new GameObject(optionsItem[j]);
            emojiItem.transform.parent = options;
            var q = Resources.Load("EmojisNew/" + optionsItem[j]) as Texture2D;

            Sprite s_Sprite = Sprite.Create(q, new Rect(0, 0, q.width, q.height), new Vector2(0.5f, 0.5f));
            emojiItem.AddComponent<SpriteRenderer>().sprite = s_Sprite;
            // Options form one row at y = 0, 2 units apart, below the answers, which start at y =
            // 2.
            emojiItem.transform.position = new Vector3(j*2 , 0, 0);

        }
    }
    void Update () {
		
	}
}
