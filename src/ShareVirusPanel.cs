/*
 * Share-invite panel that fills its texts from remote config and shows the share URL with the
 * total and today counts from GameManager. Share closes the panel before starting the share, and
 * CopyURL puts the URL on the clipboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareVirusPanel : Panel
{
    protected override void OnStart()
    {
        base.OnStart();

        transform.Find("InnerPanel/Title").GetComponent<Text>().text = EzRemoteConfig.shareVirusTitle;
        transform.Find("InnerPanel/Body").GetComponent<Text>().text = EzRemoteConfig.shareVirusBody;
        transform.Find("InnerPanel/Remark").GetComponent<Text>().text = EzRemoteConfig.shareVirusRemark;
        transform.Find("InnerPanel/Share/Text").GetComponent<Text>().text = EzRemoteConfig.shareVirusButton;

        transform.Find("InnerPanel/URL/Text").GetComponent<Text>().text = GameManager.instance.shareVirusUrl;
        // The child paths must match the prefab layout, since a missing child makes Find return
        // null and the following GetComponent call throw.
        transform.Find("InnerPanel/Total/Value").GetComponent<InputField>().text = GameManager.instance.shareVirusResult.total.ToString();
        transform.Find("InnerPanel/Today/Value").GetComponent<InputField>().text = GameManager.instance.shareVirusResult.today.ToString();
    }

    public void Share(){
        OnClick("Share");

        // Close runs OnClose and its analytics event before the share starts.
        Close();

        GameManager.instance.ShareVirus();
    }

    public void CopyURL(){
        UniClipboard.SetText(GameManager.instance.shareVirusUrl);
    }
}
