using UnityEngine;

/// <summary>
/// Opens the level's dialogs. Inviting friends on Facebook is a sign-in service that is not part
/// of these scripts: its dialog is only shown.
/// </summary>
public class GameMananger : MonoBehaviour {
    public GameObject dialogInviteFB;
    public GameObject dialogGameOver;
    public GameObject dialogGameWin;
    private static GameMananger mInstance;
    public static GameMananger Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = GameObject.FindObjectOfType<GameMananger>();
            }
            return mInstance;
        }
    }
    public void ShowDialogInviteFB()
    {
        GameContext.isShowDialogInvite = true;
        GameUtil.Instance().ShowDialog(dialogInviteFB);
    }
    public void ShowDialogGameOver()
    {
        GameContext.gameOver = true;
        GameUtil.Instance().ShowDialog(dialogGameOver);
    }
    public void ShowDialogGameWin()
    {
        GameUtil.Instance().ShowDialog(dialogGameWin);
    }
}
