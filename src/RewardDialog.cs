/// <summary>
/// A dialog whose close button handler calls the base Close.
/// </summary>
public class RewardDialog : Dialog
{
    public void BtnClose()
    {
        Close();
    }
}
