/// <summary>
/// One line of a story dialog: its text, the role image and the side it shows on (1 left,
/// 2 right).
/// </summary>
public class StoryDialogConfig
{
    private int id_;
    private string content_;
    private string image_;
    private int position_;

    public StoryDialogConfig(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        content_ = json.Get("content").GetString();
        image_ = json.Get("image").GetString();
        position_ = json.Get("position").GetInt();
    }

    public string GetDialogContent()
    {
        return content_;
    }

    public string GetDialogImage()
    {
        return image_;
    }

    public int GetDialogPosition()
    {
        return position_;
    }
}
