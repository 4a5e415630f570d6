/*
 * Lets the player create an online room of one of two channel types, or join an existing room by
 * numeric ID, and then replaces itself with the matching room window. Both creating and joining go
 * through NetworkManager and report back in callbacks. This window closes only inside those
 * success callbacks, so it stays open until the network call answers.
 */
using UnityEngine;

public class CreateRoomWnd : BaseWindow
{
    private UIInput mInputChannelID;


    private void Awake()
    {
        mInputChannelID = UnityTools.GetComponent<UIInput>(transform, "AnchorCenter/InputChannelID");
    }


    private void OnClickButtonCreateTurbulenceRoom(GameObject sender)
    {
        NetworkManager.Instance.CreateRoom(EChannelType.OnlineTurbulenceRoom, () =>
        {
            Window<CreateRoomWnd>.Close();
            Window<OnlineTurbulenceRoomWnd>.Open();
        });
    }


    private void OnClickButtonCreateTeamRoom(GameObject sender)
    {
        NetworkManager.Instance.CreateRoom(EChannelType.OnlineTeamRoom, () =>
        {
            Window<CreateRoomWnd>.Close();
            Window<OnlineTeamRoomWnd>.Open();
        });
    }

    private void OnClickButtonJoint(GameObject sender)
    {
        // An empty input is caught before parsing, so the player gets an entry prompt rather than
        // the format-error message.
        if (string.IsNullOrEmpty(mInputChannelID.value))
        {
            Window<MessageWnd>.Open().SetMessage("请输入房间ID", EMessageStyle.OK);
            return;
        }

        int id = 0;

        // For example, "123" parses to 123 and is sent to JoinRoom. "12a", or a number beyond int
        // range, fails TryParse and shows the format-error message instead.
        if (int.TryParse(mInputChannelID.value, out id))
        {
            NetworkManager.Instance.JoinRoom(id, (int channelType) =>
            {
                // The server reports the joined room's type as an int. Any type other than these
                // two leaves this window open and opens nothing.
                switch ((EChannelType)channelType)
                {
                    case EChannelType.OnlineTurbulenceRoom:
                        Window<CreateRoomWnd>.Close();
                        Window<OnlineTurbulenceRoomWnd>.Open();
                        break;
                    case EChannelType.OnlineTeamRoom:
                        Window<CreateRoomWnd>.Close();
                        Window<OnlineTeamRoomWnd>.Open();
                        break;
                }
            });
        }
        else
        {
            Window<MessageWnd>.Open().SetMessage("ID格式错误", EMessageStyle.OK);
        }
    }

    private void OnClickButtonClose(GameObject sender)
    {
        Window<CreateRoomWnd>.Close();
    }
}
