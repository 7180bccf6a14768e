/*
 * Holds one object across scene loads that watches for an Escape key release and opens a native
 * exit dialog, quitting the application when the answer is YES.
 */
using UnityEngine;
using UnionAssets.FLE;

public class InputManager : PelbeLor.Library.Unity.TMonoSingleton<InputManager> {
    public override void Initialize()
    {
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            MobileNativeDialog dlg = new MobileNativeDialog("Exit", "Do you want to quit the game?");
            dlg.addEventListener("complete", OnDialogClose);
        }
    }

    private void OnDialogClose(CEvent e)
    {
        // The listener is removed first so this dialog keeps no handler; each Escape release
        // builds a new dialog with its own listener.
        e.dispatcher.removeEventListener("complete", OnDialogClose);

        switch ((MNDialogResult)(e.data))
        {
            case MNDialogResult.YES:
                // 게임 종료.
                Application.Quit();
                break;
            case MNDialogResult.NO:
                break;
        }
    }
}
