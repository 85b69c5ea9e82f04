/// <summary>
/// Saved session state that StartControl.Load reads back with BinaryFormatter from persistent
/// storage.
/// </summary>
[System.Serializable]
class ExamData
{
    public int currentQuestion;
    public string[] UserAnswers;
    public bool[] markQuestions;
    public int[] selectQuestions;
    public string[] selectAnswers;
    public bool IsEvaluated;
    public float leftTime;
}
