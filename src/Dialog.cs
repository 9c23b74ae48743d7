/// <summary>
/// One speaker's name and the lines DialogManager shows in order.
/// </summary>
[System.Serializable]
public class Dialog
{
    public string name;
    public string[] sentences;
}
