using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class LanguageSystem : MonoBehaviour {


    /// <summary>
    /// Each language block spans WordCount + 2 lines. For language index 1, blockStart = 36 and
    /// blockEnd = 71, so lines 37 to 70 are accepted.
    /// </summary>
    static int WordCount = 34;


  private string[] FileLines;
  List<string> Languages = new List<string>();
  List<string> Lines = new List<string>();
  List<int> LanguageLineIndexes = new List<int>();
  string LangSystemPath = "LanguageSystem";

    int blockStart,blockEnd;
    string NewWord, selectedLang;

	// Use this for initialization
	void Awake () {
    TextAsset data = Resources.Load(LangSystemPath) as TextAsset;

    FileLines = data.text.Split('\n');

    foreach (var line in FileLines)
    {
      Lines.Add(line);
    }



    var text = data.text;
    // This matches two or three characters between angle brackets. Every match in the file becomes
    // a language, in file order.
    var pattern = "<..?.>";
    Regex reg = new Regex(pattern);
    MatchCollection matches = reg.Matches(text);
    foreach(Match match in matches) 
    {
      string tag = match.Value;
      tag = tag.Replace("<",string.Empty);
      tag = tag.Replace(">",string.Empty);
      Languages.Add(tag);
    }

    for (int i = 0; i < Languages.Count; i++) {
        
      foreach(var line in Lines){
        if(line.Contains("<"+Languages[i]+">"))
        {
          LanguageLineIndexes.Add(Lines.IndexOf(line));
        }
      }
    }
    Init();
	}






    void Init(){
        // If the saved language is not listed, blockStart and blockEnd keep their earlier values. At
        // the start both are 0, so no line is accepted.
        selectedLang = PlayerPrefs.GetString("selectedLang");
      

        foreach (var lang in Languages)
        {
            if (lang == selectedLang)
            {
                blockStart = Languages.IndexOf(lang) * (WordCount + 2);
                blockEnd = blockStart + WordCount + 1;   
            }
        }

    }


    /// <summary>
    /// NewWord keeps the value from the previous lookup when no line in the selected block matches.
    /// </summary>
    public string takeData(string word){
        Init();
        foreach (var line in Lines)
        {
            if (line.Contains("[" + word + "]"))
            {
                CalculateData(word);
            }
        }
        return NewWord;
    }


    void CalculateData(string value)
    {
        foreach (var line in Lines)
        {
            if (line.Contains("[" + value + "]"))
            {   
                
                // IndexOf searches from the selected block, so a line identical in an earlier
                // block still resolves to the selected one.
                int no = Lines.IndexOf(line, blockStart + 1);
                if (no > blockStart && no < blockEnd)
                {
                    string s = Lines[no];
                    // The value is the text between the first and last double quote on the line.
                    string valueT = s.Substring(s.IndexOf('"') + 1, s.LastIndexOf('"') - s.IndexOf('"') - 1);
                    NewWord = valueT;
                    
                    
                }
                
            }
        }
    }
}
