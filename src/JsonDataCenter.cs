/*
 * Singleton that, on Init, reads the QAJson asset's text through JsonAssistTool.GetJsonList and
 * deserializes the result as a JsonList of QuestionItem into questionList.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonDataCenter : MonoSingleton<JsonDataCenter>
{
    public TextAsset QAJson; //问答Json
    public List<QuestionItem> questionList; //问答列表

    protected override void Init()
    {
        OnInitQuestinoJsonData();
    }

    void OnInitQuestinoJsonData()
    {
        var list = JsonAssistTool.GetJsonList(QAJson.text);
        this.questionList = JsonTools.ReadObject<JsonList<QuestionItem>>(list).list;
    }


}
