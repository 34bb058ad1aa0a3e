/*
 * Pre-game screen where the player picks items to buy before starting. Awake shows the records and
 * gold from UserData, labels the item slots from ItemConfig and instantiates a separate 3D UI
 * object that holds the slots. ItemClick keeps the ids list of selected items and allows at most
 * one God-type item at a time. StartClick sums their prices and sends the player to the gold shop
 * if gold is short. Otherwise it spends the gold, hands the list to GamerData and loads the game
 * scene.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class ReadyPlayPanel : MonoBehaviour
{
    public static ReadyPlayPanel instance;
    GameObject go3d;
    Transform thisTF;
    Transform tfContent;
    List<int> ids;
    /// <summary>
    /// Id of the currently selected God-type item, or -1 when none is selected.
    /// </summary>
    int lastSelectGodid = -1;
    void Awake()
    {
        instance = this;
        ids = new List<int>();
        lastSelectGodid = -1;
        thisTF = transform;
        Transform tfPanel = thisTF.Find("Panel_Score");
        tfPanel.FindChild("Layer/Label").GetComponent<Text>().text = UserData.maxLayer.ToString();
        tfPanel.FindChild("Hight/Label").GetComponent<Text>().text = UserData.maxScore.ToString();
        tfPanel.FindChild("Glod/Label").GetComponent<Text>().text = UserData.glod.ToString();

        tfPanel.FindChild("Glod/Button").GetComponent<Button>().onClick.AddListener(AddGoldClick);

        tfPanel.FindChild("Hight/t1").GetComponent<Text>().text = LangConfig.GetString(20302);
        tfPanel.FindChild("Layer/t2").GetComponent<Text>().text = LangConfig.GetString(20303);
        thisTF.FindChild("Panel_menu/Btn_Start/Text").GetComponent<Text>().text = LangConfig.GetString(5);
        thisTF.FindChild("Panel_menu/Btn_Start").GetComponent<Button>().onClick.AddListener(StartClick);
        thisTF.FindChild("Panel_menu/Btn_Back").GetComponent<Button>().onClick.AddListener(BackClick);
        thisTF.FindChild("Panel_menu/Btn_Back/Text").GetComponent<Text>().text = LangConfig.GetString(2);

        goReadyInfo = thisTF.Find("ReadyInfo").gameObject;
        TextTitle = thisTF.FindChild("ReadyInfo/TextTitle").GetComponent<Text>();
        TextDescription = thisTF.FindChild("ReadyInfo/TextDescription").GetComponent<Text>();

        TextTitle.text = ItemConfig.GetName(1);
        TextDescription.text = ItemConfig.GetDescription(1);
  
        // Not parented to the UI root; OnDestroy destroys it so it does not outlive this panel.
        go3d = UIManager.AddUI3D("ReadyToPlayPanel");
        tfContent = go3d.transform.FindChild("Panel/Panel_Props");

        int count = ItemConfig.idList.Count;
        int tempId = 0;
        for (int i = 0; i < count; i++)
        {
            tempId = ItemConfig.idList[i];

            // Slots are found by the names "1", "2", … in idList order; ItemClick later parses
            // that same name as the item id.
            Transform tf = tfContent.Find((i + 1).ToString());

            tf.Find("TextName").GetComponent<Text>().text = ItemConfig.GetName(tempId);
            tf.Find("Price").GetComponent<Text>().text = ItemConfig.GetPrice(tempId).ToString();
            tf.Find("Select").gameObject.SetActive(false);

            // tf is declared inside the loop, so each lambda captures its own slot.
            tf.GetComponent<Button>().onClick.AddListener(() => ItemClick(tf));
        }
    }


    private GameObject goReadyInfo;

    private Text TextTitle;
    private Text TextDescription;
    private void ItemClick(Transform tf)
    {
        AudioManager.PlayBtnSound();

        int id = int.Parse(tf.gameObject.name);

        ItemType lastType = ItemConfig.GetType(id);
        // The three God types act like radio buttons: selecting one deselects any other, and
        // clicking the selected one clears it.
        if (lastType == ItemType.God10 || lastType == ItemType.God20 || lastType == ItemType.God30)
        {
            if (lastSelectGodid == id)
            {
                lastSelectGodid = -1;

                ids.Remove(id);
                tf.Find("Select").gameObject.SetActive(false);
            }
            else
            {
                // Example: God10 slot 4 is selected and God20 slot 5 is clicked. 5 is added, 4 is
                // removed and its marker hidden, and lastSelectGodid becomes 5.
                if (lastSelectGodid != -1)
                {
                    ids.Add(id);
                    ids.Remove(lastSelectGodid);
                    tf.Find("Select").gameObject.SetActive(true);
                    ids.Remove(lastSelectGodid);
                    tf.parent.Find(lastSelectGodid.ToString()).Find("Select").gameObject.SetActive(false);
                    lastSelectGodid = id;
                }
                else
                {

                    tf.Find("Select").gameObject.SetActive(true);
                    lastSelectGodid = id;
                    ids.Add(id);
                }
            }
        }
        else
        {
            // Ordinary items toggle independently; the marker and membership in ids flip together.
            GameObject g = tf.Find("Select").gameObject;
            g.SetActive(!g.activeInHierarchy);
            if (ids.Contains(id))
            {
                ids.Remove(id);
            }
            else
            {
                ids.Add(id);
            }
        }

        // The info text changes only when the click selected an item; deselecting leaves the
        // previous description.
        if (ids.Contains(id))
        {
            TextTitle.text = ItemConfig.GetName(id);
            TextDescription.text = ItemConfig.GetDescription(id);
        }
    }

    void AddGoldClick()
    {
        AudioManager.PlayBtnSound();


        Destroy(gameObject);
        WindowsManager.LoadWindow(WindowsManager.Windows.BuyGold);
    }


    void BackClick()
    {
        AudioManager.PlayBtnSound();

        Destroy(gameObject);
        WindowsManager.LoadWindow(WindowsManager.Windows.MainMenu);
    }
   
    void StartClick()
    {
        AudioManager.PlayBtnSound();

        // Example: items priced 100 and 50 give p = 150, so with 120 gold the shop opens and
        // nothing is spent. With no items p is 0 and the game always starts.
        int p = 0;
        int count = ids.Count;
        int tempId = 0;
        for (int i = 0; i < count; i++)
        {
            tempId = ids[i];
            p += ItemConfig.GetPrice(tempId);
        }

        if (UserData.glod < p)
        {
            Destroy(gameObject);
            WindowsManager.LoadWindow(WindowsManager.Windows.BuyGold);
            AutoAlertPanel.ShowAlert(LangConfig.GetString(1));
            
            return;
        }

        UserData.consumeGlod(p);

        // The list reference itself is handed over, not a copy.
        GamerData.nowBuyedItems = ids;

        SceneManager.LoadToScene(SceneManager.Scenes.Game, WindowsManager.Windows.none);
    }


    void OnDestroy()
    {
        Destroy(go3d);
        instance = null;
    }
}
