/*
 * Plays at most one random attack sound per cooldown window. coolTime and its limit are static, so
 * all instances share them and every active instance's Update adds deltaTime to the same timer.
 */
using UnityEngine;

public class BattleSEManager : MonoBehaviour {
    private static float coolTimeBase = 2;

    private static bool isPlaySE;
    private static float coolTime;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        coolTime += Time.deltaTime;
    }




    public void PlayBattleSE(int type){


        // Once the window passes, a new limit of 1 or 2 seconds is drawn (the int overload of
        // Random.Range excludes 3) and one sound is allowed again; the first call plays at once
        // because isPlaySE starts false.
        if(coolTime > coolTimeBase){
            coolTime = 0;
            coolTimeBase = Random.Range(1, 3);
            isPlaySE = false;
        }

         if(isPlaySE == true){
            return;
        }
        isPlaySE = true;

         if(type == (int)BattleSE.KICK){
            // 0 to 5 picks one of six sword sounds with equal odds; any other type picks among
            // three magic sounds.
            int num = Random.Range(0, 6);
            if (num == 0)
            {
                SoundManager.Instance.PlayAttackSoard1SE();
            }
            else if (num == 1)
            {
                SoundManager.Instance.PlayAttackSoard2SE();
            }
            else if (num == 2)
            {
                SoundManager.Instance.PlayAttackSoard3SE();
            }
            else if (num == 3)
            {
                SoundManager.Instance.PlayAttackSoard4SE();
            }
            else if (num == 4)
            {
                SoundManager.Instance.PlayAttackSoard5SE();
            }
            else
            {
                SoundManager.Instance.PlayAttackSoard6SE();
            }


         }else {
            int num = Random.Range(0, 3);

            if (num == 0)
            {
                SoundManager.Instance.PlayAttacMagic1SE();
            }
            else if (num == 1)
            {
                SoundManager.Instance.PlayAttacMagic2SE();
            }
            else
            {
                SoundManager.Instance.PlayAttacMagic3SE();
            }

        }

    }

    


}
