/*
 * Builds the enemy list for a battle as a List of PlayerParamModel entries, each setting num,
 * charType, combat stats, an animator name, bornCount and knockBack. GetStageEnemyData is the only
 * public entry point. It sends stage numbers 1 to 22 to fixed-value builders and 8888 to the
 * endless path, and it returns null for any other number. The endless path picks one of seven
 * builders at random, and each one derives its stats from endressLv through linear formulas with
 * caps and floors. Every call allocates a new list and new models and keeps no state between
 * calls, so callers may edit what they get back.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Holds no fields. Apart from the empty constructor, every member is static, so callers use the
/// class name directly and never need an instance.
/// </summary>
public class StageEnemyData {

    /// <summary>
    /// Does nothing. All the data comes from the static builders, which read nothing from an
    /// instance.
    /// </summary>
    public StageEnemyData () {
    }



    /// <summary>
    /// Dispatches on stageNo through a chain of equality tests and hands back the list from the
    /// matching builder. endressLv is read only on the 8888 branch, so GetStageEnemyData(5, 99)
    /// returns the same three entries as GetStageEnemyData(5, 0). stageNo 0, 23 and negative values
    /// match no branch and fall through to the null return. Because each builder allocates its own
    /// list, two calls for the same stage give two separate lists, and editing one leaves the other
    /// unchanged.
    /// </summary>
    public static List<PlayerParamModel> GetStageEnemyData (int stageNo,int endressLv) {

        // Each branch returns at once, so at most one builder runs per call and the order of the
        // tests has no effect on the result.
        if (stageNo == 1) {
            return GetStage1 ();
        } else if (stageNo == 2) {
            return GetStage2 ();
        } else if (stageNo == 3) {
            return GetStage3 ();
        } else if (stageNo == 4) {
            return GetStage4 ();
        } else if (stageNo == 5) {
            return GetStage5 ();
        } else if (stageNo == 6) {
            return GetStage6 ();
        } else if (stageNo == 7) {
            return GetStage7 ();
        } else if (stageNo == 8) {
            return GetStage8 ();
        } else if (stageNo == 9) {
            return GetStage9 ();
        } else if (stageNo == 10) {
            return GetStage10 ();
        } else if (stageNo == 11) {
            return GetStage11 ();
        } else if (stageNo == 12) {
            return GetStage12 ();
        } else if (stageNo == 13) {
            return GetStage13 ();
        } else if (stageNo == 14) {
            return GetStage14 ();
        } else if (stageNo == 15) {
            return GetStage15 ();
        } else if (stageNo == 16) {
            return GetStage16 ();
        } else if (stageNo == 17) {
            return GetStage17 ();
        } else if (stageNo == 18) {
            return GetStage18 ();
        } else if (stageNo == 19) {
            return GetStage19 ();
        } else if (stageNo == 20) {
            return GetStage20 ();
        } else if (stageNo == 21) {
            return GetStage21 ();
        } else if (stageNo == 22) {
            return GetStage22 ();
        } else if (stageNo == 8888) {
            // Only this branch uses endressLv, and its result is drawn at random. Two calls with
            // identical arguments can therefore return different sets of entries.
            return GetEndressEnemyData (endressLv);
        }
        // Reached for every stageNo other than 1 to 22 and 8888. Callers get null here, not an
        // empty list, so they must test for null before they iterate.
        return null;
    }

    /// <summary>
    /// Builds four entries. The first has num 1 and readerFlg 1. In every builder in this file, an
    /// entry with readerFlg 1 comes first and has num 1. The last two entries have identical values
    /// and differ only in animator.
    /// </summary>
    static List<PlayerParamModel> GetStage1 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        // Every field below is assigned explicitly. Any field a builder leaves out keeps the value
        // PlayerParamModel starts with, which this code does not set.
        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 300;
        model.atk = 5;
        model.def = 20;
        model.speed = 20;
        model.delay = 10;
        model.recoveryPoint = 0;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 5;
        model.exp = 10;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add (model);


        // A new instance is created before each entry. If PlayerParamModel is a reference type,
        // reusing the old one would put the same object in the list twice, and the later
        // assignments would overwrite the earlier entry's values.
        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 8;
        model.life = 100;
        model.atk = 5;
        model.def = 10;
        model.speed = 15;
        model.delay = 10;
        model.recoveryPoint = 0;
        model.atkRange = 10;
        // Same knockBack, homing and atk as the first entry, but readerFlg 0, num 8, a third of
        // the life (100 against 300) and half the def.
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 5;
        model.animator = "Player4";
        model.bornCount = 0;
        model.knockBack = 2;

        list.Add (model);
         // The first charType 2 entry in the file. Like the next one, it has atkRange 30 and
         // homing 1, against atkRange 10 and homing 5 for the two charType 1 entries above.
         model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 2;
        model.life = 100;
        model.atk = 10;
        model.def = 10;
        model.speed = 15;
        model.delay = 10;
        model.recoveryPoint = 0;
        model.atkRange = 30;
        model.readerFlg = 0;
        model.homing = 1;
        model.exp = 5;
        model.animator = "PlayerM2";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        // A copy of the previous entry in every field except animator ("PlayerM3" against
        // "PlayerM2"). Changing a stat on one of them does not change the other.
        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 2;
        model.life = 100;
        model.atk = 10;
        model.def = 10;
        model.speed = 15;
        model.delay = 10;
        model.recoveryPoint = 0;
        model.atkRange = 30;
        model.readerFlg = 0;
        model.homing = 1;
        model.exp = 5;
        model.animator = "PlayerM3";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);


        return list;
    }

    /// <summary>
    /// Returns one entry with num 20 and no readerFlg 1 entry. bornCount is never assigned here, so
    /// it keeps the model's starting value, while most other builders set it to 0 explicitly.
    /// </summary>
    static List<PlayerParamModel> GetStage2 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 200;
        model.atk = 10;
        model.def = 20;
        model.speed = 30;
        model.delay = 20;
        model.recoveryPoint = 0;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 10;
        model.knockBack = 3;
        model.animator = "Enemy4";
        list.Add (model);

        return list;
    }
    /// <summary>
    /// Three entries. A readerFlg 1 entry with num 1 comes first, then two groups of num 20 and num
    /// 6. None of the three assigns bornCount.
    /// </summary>
    static List<PlayerParamModel> GetStage3 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 500;
        model.atk = 40;
        model.def = 20;
        model.speed = 35;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Enemy6";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;

        model.life = 200;
        model.atk = 25;
        model.def = 20;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Enemy2";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 6;
        
        model.life = 200;
        model.atk = 60;
        model.def = 20;
        model.speed = 20;
        // A delay of 100 is the largest delay in any fixed stage; the other fixed entries use 20
        // or less. It is paired with atk 60, three times the atk of the melee entry above.
        model.delay = 100;
        model.recoveryPoint = 10;
        model.atkRange = 30;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "EnemyM1";
        model.knockBack = 3;
        list.Add (model);

        return list;
    }
    /// <summary>
    /// A single entry with num 50, readerFlg 0 and no bornCount assignment. Like stage 2, this
    /// stage has no readerFlg 1 entry.
    /// </summary>
    static List<PlayerParamModel> GetStage4 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 50;
        model.life = 200;
        model.atk = 25;
        model.def = 20;
        model.speed = 10;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Enemy3";
        model.knockBack = 3;
        list.Add (model);

        return list;
    }

    /// <summary>
    /// Three entries. This stage's readerFlg 1 entry has charType 2, and it is the only readerFlg 1
    /// entry in the file with that charType: the others use 1, or 4 in stages 20 and 21.
    /// </summary>
    static List<PlayerParamModel> GetStage5 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 1;
        model.life = 1000;
        model.atk = 100;
        model.def = 20;
        model.speed = 25;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 50;
        model.readerFlg = 1;
        model.homing = 20;
        model.exp = 100;
        model.animator = "EnemyM5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        // bornCount is skipped for this entry only, while the entries before and after it set it
        // to 0, so its value depends on the model's default.
        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 40;
        model.life = 500;
        model.atk = 35;
        model.def = 20;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Enemy7";
        model.knockBack = 3;
        list.Add (model);

        // First charType 3 entry. In every fixed stage a charType 3 entry has knockBack 5, while
        // the endless builders give their charType 3 entries 3.
        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 2;
        
        model.life = 2000;
        model.atk = 100;
        model.def = 20;
        model.speed = 25;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 200;
        model.animator = "Orga";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);
        return list;
    }
    /// <summary>
    /// Seven entries whose num values add up to 57 (1 + 10 + 10 + 6 + 10 + 10 + 10). The first is
    /// the readerFlg 1 entry with speed 45, the highest speed in any fixed stage.
    /// </summary>
    static List<PlayerParamModel> GetStage6 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 2000;
        model.atk = 100;
        model.def = 30;
        model.speed = 45;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 50;
        model.readerFlg = 1;
        model.homing = 20;
        model.exp = 100;
        model.animator = "Player7";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 500;
        model.atk = 35;
        model.def = 20;
        model.speed = 30;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player12";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 500;
        model.atk = 45;
        model.def = 10;
        model.speed = 30;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player28";
        model.knockBack = 3;
        list.Add (model);

        // The one entry in this stage with num 6. It has the highest life (1000) and atk (65) of
        // the stage's readerFlg 0 entries.
        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 6;
        model.life = 1000;
        model.atk = 65;
        model.def = 30;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player35";
        model.knockBack = 3;
        list.Add (model);

        // This entry and the next two have identical values and differ only in animator
        // ("Player32", "Player25", "Player3"). Changing a stat for that trio means editing all
        // three.
        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 400;
        model.atk = 55;
        model.def = 30;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player32";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 400;
        model.atk = 55;
        model.def = 30;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player25";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 400;
        model.atk = 55;
        model.def = 30;
        model.speed = 20;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 20;
        model.animator = "Player3";
        model.knockBack = 3;
        list.Add (model);


        return list;
    }
    /// <summary>
    /// Four entries, none with readerFlg 1, so this stage has no entry that carries that flag.
    /// </summary>
    static List<PlayerParamModel> GetStage7 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 500;
        model.atk = 40;
        model.def = 30;
        model.speed = 30;
        model.delay = 8;
        model.recoveryPoint = 10;
        // A charType 1 entry with atkRange 50 and delay 8. In this file atkRange and delay are set
        // per entry and do not follow from charType.
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 40;
        model.animator = "Enemy4";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 500;
        model.atk = 35;
        model.def = 20;
        model.speed = 25;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 30;
        model.animator = "Enemy5";
        model.knockBack = 3;
        list.Add (model);

        // Has the highest def in this stage (40), exp 50 and num 10. The two entries above each
        // have num 20.
        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 600;
        model.atk = 55;
        model.def = 40;
        model.speed = 20;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp  = 50;
        model.animator = "Enemy9";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 10;
        
        model.life = 300;
        model.atk = 10;
        model.def = 30;
        model.speed = 30;
        model.delay = 20;
        model.recoveryPoint = 10;
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 40;
        model.animator = "EnemyM3";
        model.knockBack = 3;
        list.Add (model);

        return list;
    }
    /// <summary>
    /// Four entries led by an "Aran" readerFlg 1 entry. The same animator leads stages 1, 17 and 22
    /// and every endless builder, each time with different stats.
    /// </summary>
    static List<PlayerParamModel> GetStage8 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 2000;
        model.atk = 100;
        model.def = 50;
        model.speed = 30;
        model.delay = 5;
        // This leader has recoveryPoint 30 and delay 5, against 10 and 10 for the leaders in
        // earlier stages.
        model.recoveryPoint = 30;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 10;
        model.exp = 200;
        model.bornCount = 0;
        model.animator = "Aran";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 30;
        model.life = 500;
        model.atk = 65;
        model.def = 20;
        model.speed = 25;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 50;
        model.animator = "Enemy8";
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 20;
        model.life = 600;
        model.atk = 120;
        model.def = 40;
        model.speed = 20;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 50;
        model.animator = "EnemyM2";
        model.knockBack = 3;
        list.Add (model);

        // A charType 3 entry with num 2, life 5000 and atk 200. By life it is the strongest entry
        // in the stage, yet the exp of 100 is only half the leader's 200.
        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 2;
        
        model.life = 5000;
        model.atk = 200;
        model.def = 40;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 100;
        model.bornCount = 0;
        model.animator = "DarkKnight";
        model.knockBack = 5;
        list.Add (model);

        return list;

    }
    /// <summary>
    /// A single entry with num 100, the largest num in any fixed stage, and no readerFlg 1 entry.
    /// </summary>
    static List<PlayerParamModel> GetStage9 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 100;
        model.life = 1000;
        model.atk = 60;
        model.def = 20;
        model.speed = 10;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 50;
        model.animator = "Zonbie";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        return list;

    }
    /// <summary>
    /// Three entries and no readerFlg 1. The "Zonbie" entry has life 700 here, against 1000 in
    /// stage 9, so the animator name does not fix the stats.
    /// </summary>
    static List<PlayerParamModel> GetStage10 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 50;
        model.life = 700;
        model.atk = 60;
        model.def = 20;
        model.speed = 10;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 50;
        model.animator = "Zonbie";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 50;
        model.life = 800;
        model.atk = 50;
        model.def = 30;
        model.speed = 15;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 50;
        model.animator = "Enemy3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        // The ranged charType 2 entry has atk 150, which is three times the atk of each melee
        // entry in this stage, with atkRange 50 and homing 20.
        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 10;
        
        model.life = 800;
        model.atk = 150;
        model.def = 30;
        model.speed = 35;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 50;
        model.animator = "EnemyM3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        return list;
    }

    /// <summary>
    /// Three entries. The leader has delay 5 and recoveryPoint 40, and it is followed by four
    /// charType 3 entries and twenty charType 1 entries.
    /// </summary>
    static List<PlayerParamModel> GetStage11 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 3000;
        model.atk = 150;
        model.def = 70;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 40;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 10;
        model.exp = 100;
        model.animator = "Enemy6";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        // num 4 of a charType 3 entry with life 5000. By total life (4 × 5000 = 20000) it is the
        // largest entry in the stage, even though the readerFlg 1 entry comes first.
        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 4;
        model.life = 5000;
        model.atk = 200;
        model.def = 50;
        model.speed = 25;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 100;
        model.animator = "DarkKnight";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 1000;
        model.atk = 80;
        model.def = 40;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 10;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 70;
        model.animator = "Enemy9";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);
        return list;
    }

    /// <summary>
    /// Two entries with the same animator "Enemy5" but different charType (1 and 3), num (90 and
    /// 10), life and knockBack. Code that tells entries apart must use more than animator.
    /// </summary>
    static List<PlayerParamModel> GetStage12 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 90;
        model.life = 1000;
        model.atk = 80;
        model.def = 30;
        model.speed = 35;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 100;
        model.animator = "Enemy5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 10;
        model.life = 5000;
        model.atk = 150;
        model.def = 40;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 40;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 100;
        model.animator = "Enemy5";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);
        return list;
    }

    /// <summary>
    /// Two charType 3 entries with num 20 each and no readerFlg 1 entry. The second has lower speed
    /// (15) and higher delay (15) than the first.
    /// </summary>
    static List<PlayerParamModel> GetStage13 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 20;
        model.life = 6000;
        model.atk = 120;
        model.def = 30;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 100;
        model.animator = "Orga";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 20;
        model.life = 5000;
        model.atk = 100;
        model.def = 40;
        model.speed = 15;
        model.delay = 15;
        model.recoveryPoint = 40;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 100;
        model.animator = "Enemy3";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);
        return list;
    }

    /// <summary>
    /// Two entries with the same num, life and exp. They differ in animator, atk (100 and 120) and
    /// def (50 and 20).
    /// </summary>
    static List<PlayerParamModel> GetStage14 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 2000;
        model.atk = 100;
        model.def = 50;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 150;
        model.animator = "Enemy8";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 20;
        model.life = 2000;
        model.atk = 120;
        model.def = 20;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 150;
        model.animator = "Zonbie";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);
        return list;
    }
    /// <summary>
    /// Five entries. The charType 3 entry has life 10000, twice any other fixed charType 3 life up
    /// to this stage, and it has only atk 80.
    /// </summary>
    static List<PlayerParamModel> GetStage15 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 3000;
        model.atk = 150;
        model.def = 70;
        model.speed = 35;
        model.delay = 10;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 10;
        model.exp = 200;
        model.animator = "Enemy6";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 10;
        model.life = 2000;
        model.atk = 100;
        model.def = 40;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 150;
        model.animator = "Enemy1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 40;
        model.life = 1000;
        model.atk = 80;
        model.def = 40;
        model.speed = 28;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 130;
        model.animator = "Enemy2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        // A charType 2 entry with num 20 whose stats match the charType 1 "Enemy2" entry above,
        // except for atkRange (50 against 10), animator and charType.
        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 20;
        
        model.life = 1000;
        model.atk = 80;
        model.def = 40;
        model.speed = 28;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 130;
        model.animator = "EnemyM1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 2;
        model.life = 10000;
        model.atk = 80;
        model.def = 60;
        model.speed = 35;
        model.delay = 15;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 200;
        model.animator = "DarkKnight";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);
        return list;
    }

    /// <summary>
    /// Six entries. The leader has life 6000, atk 250 and delay 5, followed by melee, charType 3
    /// and three charType 2 entries.
    /// </summary>
    static List<PlayerParamModel> GetStage16 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 6000;
        model.atk = 250;
        model.def = 70;
        model.speed = 40;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 5;
        model.exp = 400;
        model.animator = "Enemy11";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 30;
        model.life = 1500;
        model.atk = 140;
        model.def = 50;
        model.speed = 30;
        model.delay = 12;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 8;
        model.exp = 200;
        model.animator = "Enemy2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 3;
        model.num = 4;
        model.life = 8000;
        model.atk = 200;
        model.def = 50;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 300;
        model.animator = "DarkKnight";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);

        // This entry and the next have identical values and differ only in animator ("EnemyM1" and
        // "EnemyM2"). The third charType 2 entry raises atk to 200, atkRange to 50 and homing to
        // 30.
        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 10;
        model.life = 1000;
        model.atk = 180;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 130;
        model.animator = "EnemyM1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 10;
        model.life = 1000;
        model.atk = 180;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 130;
        model.animator = "EnemyM2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        model = new PlayerParamModel ();
        model.charType = 2;
        model.num = 10;
        model.life = 1000;
        model.atk = 200;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 50;
        model.readerFlg = 0;
        model.homing = 30;
        model.exp = 130;
        model.animator = "EnemyM5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add (model);

        return list;
    }
    /// <summary>
    /// Returns a single readerFlg 1 entry. It has life 15000, delay 2 (matched only by stages 18
    /// and 22 among the fixed stages) and knockBack 30, the largest knockBack in the file.
    /// </summary>
    static List<PlayerParamModel> GetStage17 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
        model.charType = 1;
        model.num = 1;
        model.life = 15000;
        model.atk = 500;
        model.def = 80;
        model.speed = 40;
        model.delay = 2;
        model.recoveryPoint = 80;
        model.atkRange = 10;
        model.readerFlg = 1;
        model.homing = 5;
        model.exp = 1000;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 30;
        list.Add (model);



        return list;
    }
    /// <summary>
    /// Five entries. The first three have num 1 and the same stats; only the first has readerFlg 1,
    /// so it stays the single flagged entry even with two equal entries beside it.
    /// </summary>
    static List<PlayerParamModel> GetStage18 () {
        List<PlayerParamModel> list = new List<PlayerParamModel> ();

        PlayerParamModel model = new PlayerParamModel ();
		model.charType = 1;
		model.num = 1;
		model.life = 10000;
		model.atk = 300;
		model.def = 70;
		model.speed = 40;
		model.delay = 2;
		model.recoveryPoint = 100;
		model.atkRange = 10;
		model.readerFlg = 1;
		model.homing = 5;
		model.exp = 1000;
		model.animator = "Player36";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add (model);

        // The same as the first entry except readerFlg 0 and animator "Player37". The next entry
        // repeats these values with "Player38".
        model = new PlayerParamModel ();
		model.charType = 1;
		model.num = 1;
		model.life = 10000;
		model.atk = 300;
		model.def = 70;
		model.speed = 40;
		model.delay = 2;
		model.recoveryPoint = 100;
		model.atkRange = 10;
		model.readerFlg = 0;
		model.homing = 5;
		model.exp = 1000;
		model.animator = "Player37";
		model.bornCount = 0;
		model.knockBack = 5;
		list.Add(model);

		model = new PlayerParamModel();
		model.charType = 1;
		model.num = 1;
		model.life = 10000;
		model.atk = 300;
		model.def = 70;
		model.speed = 40;
		model.delay = 2;
		model.recoveryPoint = 100;
		model.atkRange = 10;
		model.readerFlg = 0;
		model.homing = 5;
		model.exp = 1000;
		model.animator = "Player38";
		model.bornCount = 0;
		model.knockBack = 5;
		list.Add(model);

		// Two groups of num 10 follow the three single entries. This melee entry has delay 4 and
		// recoveryPoint 50.
		model = new PlayerParamModel ();
		model.charType = 1;
		model.num = 10;
		model.life = 3000;
		model.atk = 150;
		model.def = 50;
		model.speed = 30;
		model.delay = 4;
		model.recoveryPoint = 50;
		model.atkRange = 10;
		model.readerFlg = 0;
		model.homing = 5;
		model.exp = 100;
		model.animator = "Player28";
        model.bornCount = 0;
        model.knockBack = 3;

        list.Add (model);
	



        // The charType 2 entry in this stage has atkRange 40, twice the life of the Stage 16
        // ranged entries (2000), and atk 200.
        model = new PlayerParamModel ();
		model.charType = 2;
		model.num = 10;
		model.life = 2000;
		model.atk = 200;
		model.def = 40;
		model.speed = 30;
		model.delay = 5;
		model.recoveryPoint = 50;
		model.atkRange = 40;
		model.readerFlg = 0;
		model.homing = 5;
		model.exp = 100;
		model.animator = "PlayerM8";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);
		

		return list;
    }

    /// <summary>
    /// Six entries: a readerFlg 1 leader, a melee group of 30, four charType 3 entries and three
    /// charType 2 groups.
    /// </summary>
    static List<PlayerParamModel> GetStage19 () {
		List<PlayerParamModel> list = new List<PlayerParamModel>();

		PlayerParamModel model = new PlayerParamModel();
		model.charType = 1;
		model.num = 1;
		model.life = 10000;
		model.atk = 250;
		model.def = 70;
		model.speed = 40;
		model.delay = 4;
		model.recoveryPoint = 50;
		model.atkRange = 10;
		model.readerFlg = 1;
		model.homing = 5;
		model.exp = 500;
		model.animator = "Enemy6";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);

		model = new PlayerParamModel();
		model.charType = 1;
		model.num = 30;
		model.life = 2000;
		model.atk = 180;
		model.def = 50;
		model.speed = 30;
		model.delay = 8;
		model.recoveryPoint = 20;
		model.atkRange = 10;
		model.readerFlg = 0;
		model.homing = 8;
		model.exp = 200;
		model.animator = "Enemy7";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);

		model = new PlayerParamModel();
		model.charType = 3;
		model.num = 4;
		model.life = 8000;
		model.atk = 300;
		model.def = 50;
		model.speed = 30;
		model.delay = 10;
		model.recoveryPoint = 20;
		model.atkRange = 10;
		model.readerFlg = 0;
		model.homing = 10;
		model.exp = 500;
		model.animator = "Orga";
		model.bornCount = 0;
		model.knockBack = 5;
		list.Add(model);

		// The "EnemyM1" and "EnemyM3" entries differ in num (10 and 5) and delay (8 and 10). The
		// third ranged entry raises life to 2000 and atk to 220.
		model = new PlayerParamModel();
		model.charType = 2;
		model.num = 10;
		model.life = 1000;
		model.atk = 180;
		model.def = 40;
		model.speed = 25;
		model.delay = 8;
		model.recoveryPoint = 20;
		model.atkRange = 40;
		model.readerFlg = 0;
		model.homing = 20;
		model.exp = 130;
		model.animator = "EnemyM1";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);

		model = new PlayerParamModel();
		model.charType = 2;
		model.num = 5;
		model.life = 1000;
		model.atk = 180;
		model.def = 40;
		model.speed = 25;
		model.delay = 10;
		model.recoveryPoint = 20;
		model.atkRange = 40;
		model.readerFlg = 0;
		model.homing = 20;
		model.exp = 130;
		model.animator = "EnemyM3";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);

		model = new PlayerParamModel();
		model.charType = 2;
		model.num = 10;
		model.life = 2000;
		model.atk = 220;
		model.def = 40;
		model.speed = 25;
		model.delay = 7;
		model.recoveryPoint = 20;
		model.atkRange = 45;
		model.readerFlg = 0;
		model.homing = 30;
		model.exp = 200;
		model.animator = "EnemyM5";
		model.bornCount = 0;
		model.knockBack = 3;
		list.Add(model);

		return list;
	}

	/// <summary>
	/// The leader uses charType 4, which appears only here and in stage 21. It has life 20000,
	/// atkRange 30 and knockBack 10.
	/// </summary>
	static List<PlayerParamModel> GetStage20 () {
		List<PlayerParamModel> list = new List<PlayerParamModel>();

		PlayerParamModel model = new PlayerParamModel();
		model.charType = 4;
		model.num = 1;
		model.life = 20000;
		model.atk = 350;
		model.def = 70;
		model.speed = 40;
		model.delay = 4;
		model.recoveryPoint = 50;
		model.atkRange = 30;
		model.readerFlg = 1;
		model.homing = 5;
		model.exp = 1500;
		model.animator = "DevilKnight";
        model.bornCount = 0;
        model.knockBack = 10;
        list.Add(model);

        // This entry and the next have identical values and differ only in animator ("Orga" and
        // "DarkKnight"), so the stage has num 15 of each.
        model = new PlayerParamModel();
        model.charType = 3;
        model.num = 15;
        model.life = 8000;
        model.atk = 250;
        model.def = 50;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 500;
        model.animator = "Orga";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 3;
        model.num = 15;
        model.life = 8000;
        model.atk = 250;
        model.def = 50;
        model.speed = 30;
        model.delay = 10;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 500;
        model.animator = "DarkKnight";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add(model);

        return list;
	}
    /// <summary>
    /// Seven entries. The charType 4 leader has life 50000, the largest life in any fixed stage.
    /// Below it come three melee groups and three charType 2 groups.
    /// </summary>
    static List<PlayerParamModel> GetStage21 () {
		List<PlayerParamModel> list = new List<PlayerParamModel>();

		PlayerParamModel model = new PlayerParamModel();
		model.charType = 4;
		model.num = 1;
		model.life = 50000;
		model.atk = 400;
		model.def = 70;
		model.speed = 40;
		model.delay = 3;
		model.recoveryPoint = 100;
		model.atkRange = 30;
		model.readerFlg = 1;
		model.homing = 5;
		model.exp = 2000;
		model.animator = "DevilKnight";
        // bornCount 15 is the only bornCount other than 0 that this file assigns. Every other
        // entry either sets 0 or leaves the field unset.
        model.bornCount = 15;
        model.knockBack = 20;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 6;
        model.life = 4000;
        model.atk = 250;
        model.def = 40;
        model.speed = 30;
        model.delay = 6;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 500;
        model.animator = "Enemy6";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 8;
        model.life = 3000;
        model.atk = 230;
        model.def = 40;
        model.speed = 30;
        model.delay = 6;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 500;
        model.animator = "Enemy1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 20;
        model.life = 3000;
        model.atk = 200;
        model.def = 40;
        model.speed = 25;
        model.delay = 6;
        model.recoveryPoint = 20;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 10;
        model.exp = 500;
        model.animator = "Enemy2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        // The three charType 2 entries in this stage match in every field except animator and atk,
        // which climbs from 300 to 330 to 350.
        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 10;
        model.life = 2000;
        model.atk = 300;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 500;
        model.animator = "EnemyM1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 10;
        model.life = 2000;
        model.atk = 330;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 500;
        model.animator = "EnemyM2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 10;
        model.life = 2000;
        model.atk = 350;
        model.def = 40;
        model.speed = 25;
        model.delay = 8;
        model.recoveryPoint = 20;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 20;
        model.exp = 500;
        model.animator = "EnemyM3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
	}
    /// <summary>
    /// Nine entries. It opens with two num 1 entries: "Aran" with readerFlg 1 and life 20000, then
    /// "King2" with readerFlg 0 and life 30000. The two match in their other stats.
    /// </summary>
    static List<PlayerParamModel> GetStage22 () {
		List<PlayerParamModel> list = new List<PlayerParamModel>();

		PlayerParamModel model = new PlayerParamModel();
		model.charType = 1;
		model.num = 1;
		model.life = 20000;
		model.atk = 300;
		model.def = 80;
		model.speed = 40;
		model.delay = 2;
		model.recoveryPoint = 100;
		model.atkRange = 10;
		model.readerFlg = 1;
		model.homing = 5;
		model.exp = 1000;
		model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;
        model.life = 30000;
        model.atk = 300;
        model.def = 80;
        model.speed = 40;
        model.delay = 2;
        model.recoveryPoint = 100;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 1000;
        model.animator = "King2";
        model.bornCount = 0;
        model.knockBack = 5;
        list.Add(model);

        // num 6 with atk 250 and def 60. The num 10 entries that follow each have atk 200.
        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 6;
        model.life = 4000;
        model.atk = 250;
        model.def = 60;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "Player";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        // The "Player6" entry has def 50. The "Player5", "Player4" and "Player2" entries after it
        // are identical at def 40 and differ only in animator.
        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 10;
        model.life = 4000;
        model.atk = 200;
        model.def = 50;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "Player6";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 10;
        model.life = 4000;
        model.atk = 200;
        model.def = 40;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "Player5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 10;
        model.life = 4000;
        model.atk = 200;
        model.def = 40;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "Player4";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        model.num = 10;
        model.life = 4000;
        model.atk = 200;
        model.def = 40;
        model.speed = 30;
        model.delay = 5;
        model.recoveryPoint = 50;
        model.atkRange = 10;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "Player2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        // This entry and the next have identical values and differ only in animator ("PlayerM2"
        // and "PlayerM3").
        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 10;
        model.life = 2000;
        model.atk = 300;
        model.def = 40;
        model.speed = 30;
        model.delay = 8;
        model.recoveryPoint = 50;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "PlayerM2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 2;
        model.num = 10;
        model.life = 2000;
        model.atk = 300;
        model.def = 40;
        model.speed = 30;
        model.delay = 8;
        model.recoveryPoint = 50;
        model.atkRange = 40;
        model.readerFlg = 0;
        model.homing = 5;
        model.exp = 300;
        model.animator = "PlayerM3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
	}

    /// <summary>
    /// Picks one of seven endless builders at random and passes endressLv straight through. The
    /// level therefore shapes the stats, while the draw decides which set of entries appears, so
    /// two calls with the same level can differ.
    /// </summary>
    static List<PlayerParamModel> GetEndressEnemyData(int endressLv) {
        SystemModel systemModel = ES2.Load<SystemModel>("SystemData");
        // With int arguments, UnityEngine.Random.Range excludes the upper bound, so pattern is 1
        // to 7 inclusive. Each builder below has an equal one-in-seven chance.
        int pattern = UnityEngine.Random.Range(1, 8);
        if (pattern == 1) { 
            return Endress1(endressLv);
        
        }else if (pattern == 2) {
            return Endress2(endressLv);
        } else if (pattern == 3) {
            return Endress3(endressLv);
        } else if (pattern == 4) {
            return Endress4(endressLv);
        } else if (pattern == 5) {
            return Endress5(endressLv);
        } else if (pattern == 6) {
            return Endress6(endressLv);
        } else if (pattern == 7) {
            return Endress7(endressLv);
        }
        return Endress1(endressLv);
    
    }

    /// <summary>
    /// Builds a leader and one "Zonbie" entry. Every endless builder opens with this same leader
    /// block, so a change to its formulas must be repeated in all seven builders. Every formula is
    /// a constant plus a multiple of endressLv, and nothing clamps from below: level 0 returns the
    /// constants themselves, and a negative level lowers life, atk, num and the capped stats while
    /// raising delay.
    /// </summary>
    static List<PlayerParamModel> Endress1 (int endressLv) {
        
        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        // Integer arithmetic with no cap. At level 10 the leader gets life 500 and atk 50, and at
        // level 100 life 2300 and atk 230.
        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        // The sum is an int, so def only takes whole values. The leader's def hits the 85 cap at
        // level 33 (20 + 66 = 86), while level 32 still gives 84.
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        // The 0.5f makes the product a float, so odd levels give half steps: level 11 gives 25.5.
        // The value reaches 50 at level 60, and the clamp only takes effect from level 61.
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        // Falls by 0.5 per level and reaches the floor of 2 at level 16. From level 17 on, the raw
        // value (1.5 at level 17) is raised back to 2.
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay =  delay;
        // No cap. recoveryPoint grows by 5 per level, so level 100 gives 510.
        model.recoveryPoint = 10 + 5 * endressLv;
        // Reaches the cap of 40 at level 40. Level 41 would give 40.5 and is clamped.
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange =atkRange;
        model.readerFlg = 1;
        // Climbs by 0.5 per level and hits the cap of 50 only at level 90.
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        // exp grows by 10 per level with no cap. Every entry in every endless builder uses this
        // same formula, so an entry's exp here does not depend on its type or num.
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        // Level 0 gives 10, and growth stops at 150 from level 140. Among the endless builders
        // this is the highest num cap.
        int num = 10 + endressLv;
        if (num > 150) num = 150;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 10 + 2 * endressLv;
        // The locals declared for the leader are reused here. Each one must be reassigned from the
        // minion formula before it is stored. Skipping a line would copy the leader's value, since
        // the assignments read the locals and not the model. The minion def starts at 10 and
        // reaches the 85 cap at level 38 (10 + 76 = 86); level 37 still gives 84.
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        // The minion base of 10 is lower than the leader's 20, so the minion speed hits 50 only at
        // level 80, where the leader's did at 60.
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        // The same floor as the leader: 2 from level 16 on. Minions and leader share the delay
        // schedule.
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        // Reaches the cap of 40 at level 60, twenty levels after the leader, because the base is
        // 10 and not 20.
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Zonbie";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
    }

    /// <summary>
    /// Builds a leader and four entries. Two of them share the animator "Enemy1" and identical
    /// stats but cap num differently, and one is a charType 2 entry with its own delay floor.
    /// </summary>
    static List<PlayerParamModel> Endress2 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        // 3 + level, capped at 30 from level 27. At level 10 this entry has num 13.
        int num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 20 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;

        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 1;
         // 4 + level, capped at 40 from level 36. The life base of 80 below is 20 lower than the
         // two "Enemy1" entries.
         num = 4 + endressLv;
        if (num > 40) num = 40;
        model.num = num;

        model.life = 80 + 20 * endressLv;
        model.atk = 20 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
       delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;

        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
         // The formula matches the first "Enemy1" entry but the cap is 40 and not 30. Up to level
         // 27 both entries have the same num; at level 35 the first stops at 30 while this one has
         // 38.
         num = 3 + endressLv;
        if (num > 40) num = 40;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 20 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 2;
        num = 3 + endressLv;
        if (num > 40) num = 40;
        model.num = num;

        // The charType 2 entries in the endless builders trade life for atk: life 40 + 20 × level
        // and atk 40 + 2 × level. At level 10 that gives life 240 and atk 60.
        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        // The floor is 4 here, not 2. The raw value drops below 4 from level 13 (10 − 6.5 = 3.5),
        // so charType 2 delay settles at 4 while melee delay goes on down to 2.
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        
        return list;
    }

    /// <summary>
    /// Builds a leader, an "Enemy7" entry and an "Orga" charType 3 entry whose num grows at a
    /// quarter of the level rate.
    /// </summary>
    static List<PlayerParamModel> Endress3 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        // 6 + level, capped at 100 from level 94.
        int num = 6 + endressLv;
        if (num > 100) num = 100;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 20 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy7";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 3;
        // endressLv / 4 is integer division and truncates. Levels 0 to 3 give num 1, 4 to 7 give
        // 2, and level 10 gives 3. The formula reaches 50 at level 196 and passes it from level
        // 200 (51), which is where the cap starts to apply.
        num = 1 + endressLv/4;
        if (num > 50) num = 50;
        model.num = num;

        // life 200 + 20 × level, with atk on a base of 80, the highest atk base in this builder.
        // knockBack stays at 3, unlike the charType 3 entries in the fixed stages, which use 5.
        model.life = 200 + 20 * endressLv;
        model.atk = 80 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Orga";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
    }
    
    /// <summary>
    /// Builds a leader, an "Enemy11" melee entry with higher base life and atk than most endless
    /// melee entries, and a charType 2 "EnemyM2" entry.
    /// </summary>
    static List<PlayerParamModel> Endress4 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        // 7 + level, capped at 100 from level 93. Level 0 gives 7.
        int num = 7 + endressLv;
        if (num > 100) num = 100;
        model.num = num;

        // Base life 200 and atk 30: twice the life base and a higher atk base than the melee
        // entries in Endress1 and Endress7.
        model.life = 200 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy11";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 2;
        // 3 + level, capped at 50 from level 47.
        num = 3 + endressLv;
        if (num > 50) num = 50;
        model.num = num;

        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        // The charType 2 floor of 4 again, reached from level 12 (10 − 6 = 4), so the clamp only
        // changes values from level 13.
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
    }
    
    /// <summary>
    /// Builds a leader and two charType 3 entries. The two use the same formulas and differ only in
    /// animator ("Orga" and "DarkKnight"), so their num values are always equal.
    /// </summary>
    static List<PlayerParamModel> Endress5 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 3;
        // Integer division as in Endress3, but the cap is 75. The formula gives 75 at level 296
        // and 76 at level 300, so the cap only applies from level 300. Below that, num is 1 +
        // level / 4, for example 6 at level 20.
        int num = 1 + endressLv/4;
        if (num > 75) num = 75;
        model.num = num;

        // Base life 600, three times the Endress3 "Orga" base of 200. At level 10 each of these
        // entries gets life 800.
        model.life = 600 + 20 * endressLv;
        model.atk = 80 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Orga";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        // A second entry with the same formulas as the one above, so at any level it matches it in
        // every field but animator.
        model = new PlayerParamModel();
        model.charType = 3;
        num = 1 + endressLv/4;
        if (num > 75) num = 75;
        model.num = num;

        model.life = 600 + 20 * endressLv;
        model.atk = 80 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "DarkKnight";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);
        return list;
    }
    
    /// <summary>
    /// Builds a leader and four charType 2 entries. The four use the same formulas and differ only
    /// in animator ("EnemyM1", "EnemyM2", "EnemyM3", "EnemyM5").
    /// </summary>
    static List<PlayerParamModel> Endress6 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 2;
        // 3 + level, capped at 20 from level 17. At that level the four entries in this builder
        // reach a combined num of 80 and grow no further.
        int num = 3 + endressLv;
        if (num > 20) num = 20;
        model.num = num;

        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        // The charType 2 delay floor of 4 applies to all four entries in this builder, so from
        // level 13 they all share delay 4 while the leader keeps falling to 2.
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM1";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         // Repeats the formulas of the entry above with a different animator. Changing one formula
         // means editing all four blocks.
         model = new PlayerParamModel();
        model.charType = 2;
        num = 3 + endressLv;
        if (num > 20) num = 20;
        model.num = num;

        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM2";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);
        
         model = new PlayerParamModel();
        model.charType = 2;
        num = 3 + endressLv;
        if (num > 20) num = 20;
        model.num = num;

        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 2;
        num = 3 + endressLv;
        if (num > 20) num = 20;
        model.num = num;

        model.life = 40 + 20 * endressLv;
        model.atk = 40 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 4) delay = 4;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "EnemyM5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);
        return list;
    }
    
    /// <summary>
    /// Builds a leader and five melee entries. The five use the same formulas and differ only in
    /// animator ("Enemy3", "Enemy4", "Enemy5", "Enemy8", "Enemy9").
    /// </summary>
    static List<PlayerParamModel> Endress7 (int endressLv) {

        List<PlayerParamModel> list = new List<PlayerParamModel>();
        PlayerParamModel model = new PlayerParamModel();
        model.charType = 1;
        model.num = 1;

        model.life = 300 + 20 * endressLv;
        model.atk = 30 + 2 * endressLv;
        float def = 20 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        float speed = 20 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        float delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        float atkRange = 20 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 1;
        float homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Aran";
        model.bornCount = 0;
        model.knockBack = 2;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
        // 3 + level, capped at 30 from level 27. From there the five entries hold a combined num
        // of 150, the same as the single Endress1 "Zonbie" cap, but spread over five animators.
        int num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        // atk 10 + 2 × level, the lowest atk base among the endless non-leader entries, which it
        // shares with the Endress1 "Zonbie". Level 20 gives 50.
        model.atk = 10 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;

        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy3";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         // Repeats the formulas of the entry above with a different animator. The same holds for
         // the three entries that follow, so all five stay equal at any level.
         model = new PlayerParamModel();
        model.charType = 1;
         num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 10 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;

        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy4";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        model = new PlayerParamModel();
        model.charType = 1;
         num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 10 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy5";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 1;
         num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 10 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy8";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

         model = new PlayerParamModel();
        model.charType = 1;
         num = 3 + endressLv;
        if (num > 30) num = 30;
        model.num = num;

        model.life = 100 + 20 * endressLv;
        model.atk = 10 + 2 * endressLv;
        def = 10 + 2 * endressLv;
        if (def > 85) def = 85f;
        model.def = def;
        speed = 10 + 0.5f * endressLv;
        if (speed > 50) speed = 50;
        model.speed = speed;
        delay = 10 - 0.5f * endressLv;
        if (delay < 2) delay = 2;
        model.delay = delay;
        model.recoveryPoint = 10 + 5 * endressLv;
        atkRange = 10 + 0.5f * endressLv;
        if (atkRange > 40) atkRange = 40;
        model.atkRange = atkRange;
        model.readerFlg = 0;
        homing = 5 + 0.5f * endressLv;
        if (homing > 50) homing = 50;
        model.homing = homing;
        model.exp = 10 + 10 * endressLv;
        model.animator = "Enemy9";
        model.bornCount = 0;
        model.knockBack = 3;
        list.Add(model);

        return list;
    }
}
