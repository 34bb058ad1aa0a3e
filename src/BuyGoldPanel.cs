/*
 * Awake fills the title, the gold label and one BuyGoldItem row per GlodConfig id. Each row's
 * button captures that pack's product id. A tap stores that id through UserData.SaveNowBuyId and
 * then calls Billing.Buy. BuyResult checks the answer against the stored id, clears it, and then
 * either adds the matching pack's gold or shows an alert.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gold shop: lists GlodConfig's packs and buys one through billing. The pending product id is
/// kept through UserData until billing answers; a paid answer adds the pack's gold.
/// </summary>
public class BuyGoldPanel : MonoBehaviour
{
    private Text txtGlod;

    void Awake()
    {
        Transform thisTF = transform;
        thisTF.Find("Btn_Back").GetComponent<Button>().onClick.AddListener(BackClick);
        thisTF.FindChild("Btn_Back/Text").GetComponent<Text>().text = LangConfig.GetString(2);
        thisTF.FindChild("Title").GetComponent<Text>().text = LangConfig.GetString(20701);
        txtGlod = thisTF.FindChild("Glod/Label").GetComponent<Text>();
        RefurbishGlod();
        // The label follows gold changes from any source while the window is open. OnDestroy
        // removes this handler; without that, the event would keep calling into a destroyed panel
        // and its Text.
        UserData.GoldChange += RefurbishGlod;

        Transform tfContent = thisTF.Find("Content");
        foreach (int id in GlodConfig.idList)
        {
            Transform tf = Instantiate(Resources.Load<GameObject>("UI/2D/BuyGoldItem")).transform;
            tf.SetParent(tfContent, false);
            tf.name = id.ToString();
            tf.Find("TextName").GetComponent<Text>().text = GlodConfig.GetName(id);
            tf.Find("Count").GetComponent<Text>().text = GlodConfig.GetCount(id).ToString();
            tf.Find("Price").GetComponent<Text>().text = GlodConfig.GetPrice(id);
            // The id is read here for each row, so each listener passes its own row's product id.
            string pid = GlodConfig.GetPid(id);
            tf.GetComponent<Button>().onClick.AddListener(() => BuyClick(pid));
        }
    }

    private void RefurbishGlod()
    {
        txtGlod.text = UserData.glod.ToString();
    }

    private void BuyClick(string pid)
    {
        AudioManager.PlayBtnSound();
        // The id is stored before Buy, because billing may answer inside the Buy call itself.
        UserData.SaveNowBuyId(pid);
        Billing.Buy(pid, BuyResult);
    }

    private void BuyResult(string pid, bool paid)
    {
        // An answer for a product other than the pending one is ignored. So is a second answer for
        // the same purchase, because the stored id has already been cleared to empty.
        if (pid != UserData.GetNowBuyId())
        {
            return;
        }
        UserData.SaveNowBuyId(string.Empty);
        if (!paid)
        {
            AutoAlertPanel.ShowAlert(LangConfig.GetString(20702));
            return;
        }
        // Every pack with a matching pid adds its gold. If two config rows share a pid, both
        // counts are added.
        foreach (int id in GlodConfig.idList)
        {
            if (GlodConfig.GetPid(id) == pid)
            {
                UserData.AddGlod(GlodConfig.GetCount(id));
            }
        }
    }

    private void BackClick()
    {
        AudioManager.PlayBtnSound();
        // Back leads to the Ready window, not the main menu.
        WindowsManager.LoadWindow(WindowsManager.Windows.Ready);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        UserData.GoldChange -= RefurbishGlod;
    }
}
