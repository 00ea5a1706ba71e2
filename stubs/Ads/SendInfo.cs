// Stand-in for the ads SDK's SendInfo: the result handed to a video's callback (isScucc: watched to the end).
public class SendInfo
{
    public bool isScucc;
}
