/*
 * Defines the serializable record of unit parameters and the card behaviour used when several
 * gacha results are shown at once. Pressing a card tweens it to the centre at four times scale and
 * returns every other card tagged GachaRenzokuCard to its start, and all cards share one
 * three-second cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class PlayerParamModel
{
    public int uniquId;
    public string animator;
    public string charName;
    public float life;
    public float atk;
    public float def;
    public float speed;
    public float delay;
    public float recoveryPoint;
    public float atkRange;
    public float homing;
    public int num;
    public int bornCount;
    public int charType;
    public string detail;
    public int rare;
    public string spriteName;
    public int level;
    public int exp;
    public int readerFlg;
    public int MergeCount;
    public string comment;
    public string removeComment;
    public string endComment;
    public int knockBack;

    public PlayerParamModel Clone()
    {
        // MemberwiseClone makes a shallow copy, but every field is a value type or an immutable
        // string, so the copy and the original share nothing that can change.
        return (PlayerParamModel)this.MemberwiseClone();
    }
}


public class RenzokuGachaCard : MonoBehaviour
{

    public GameObject parentObj;
    public GameObject canvas;

    public Vector3 startPosition;

    public PlayerParamModel playerParam;

    //3秒のクールタイム
    private static float time;
    // The frame in which time last advanced: it is shared, so it advances once a frame, not once a card.
    private static int timeFrame;

    /// <summary>
    /// True while this card is the enlarged one; pressing it again sends it back.
    /// </summary>
    public bool isKakudai;

    // Start is called before the first frame update
    void Start()
    {
        // The home position is read from parentObj once, and every shrink tweens back to it.
        startPosition = parentObj.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Without the frame check, each active card would add deltaTime, and the cooldown would
        // pass faster with more cards.
        if (timeFrame != Time.frameCount)
        {
            timeFrame = Time.frameCount;
            time += Time.deltaTime;
        }
    }

    public void PushRenzokuGachaCard()
    {
        if (time < 3f)
        {
            return;
        }
        time = 0f;
        SoundManager.Instance.PlayButton2SE();
        GameObject[] cards = GameObject.FindGameObjectsWithTag("GachaRenzokuCard");

        for (int i = 0; i < cards.Length; i++)
        {
            //自信が押されていたら
            if (cards[i] == gameObject && !isKakudai)
            {
                isKakudai = true;

                canvas.GetComponent<Canvas>().sortingOrder = 10;
                parentObj.transform.DOMove(new Vector3(0, 0.5f, 0), 0.3f);
                parentObj.transform.DOScale(new Vector3(4, 4, 4), 0.3f);
            }
            else
            {
                // Other cards are moved through their grandparent transform and tweened to their
                // own stored startPosition over 0.3 s.
                cards[i].transform.parent.parent.transform.DOMove(cards[i].GetComponent<RenzokuGachaCard>().startPosition, 0.3f);
                cards[i].transform.parent.parent.transform.DOScale(new Vector3(1, 1, 1), 0.3f);
                // The sorting order drops back to 1 only after the 0.3 s tween ends, so a
                // shrinking card stays drawn on top while it moves.
                StartCoroutine(this.SetCanvas(cards[i]));

                cards[i].GetComponent<RenzokuGachaCard>().isKakudai = false;
            }
        }
    }

    //遅延処理
    IEnumerator SetCanvas(GameObject card)
    {
        yield return new WaitForSeconds(.3f);
        card.GetComponent<RenzokuGachaCard>().canvas.GetComponent<Canvas>().sortingOrder = 1;
    }



}
