/*
 * Runs the sliding-block puzzle on a 6x6 grid. It builds each level either from an XML map
 * resource or from a randomly generated park that has between 5 and 15 solutions. It spawns one
 * prefab per block and records which block covers each cell in the static aiGrid77 array. The same
 * grid drives move scans such as the exit check for the ice cream piece. Loading a level resets
 * the grid, the hint state, the move and solution counters and the smoke effects. Most puzzle
 * state is static, so other scripts read it directly, and it persists across scene loads until
 * OnDisable clears the stage lists.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class cs_manager : MonoBehaviour {
    /// <summary>
    /// Side length of the square board; every grid array below is sized from this value when the
    /// class is first initialised.
    /// </summary>
    public static int iGridLineCount = 6;
    public GameObject goGridMax;
    public GameObject goGridMin;
    public static Vector3 vGridMax;
    public static Vector3 vGridMin;
    public static Vector3 vGridsSz;
    public static Vector3 vGrid1Sz;
    public static Vector3 vGrid1Center;
    /// <summary>
    /// World-space centre of each cell, indexed [x, y] with y growing upward from goGridMin; Awake
    /// fills it.
    /// </summary>
    public static Vector3[,] avGrid77 = new Vector3[iGridLineCount, iGridLineCount];
    /// <summary>
    /// Occupancy per cell, indexed [x, y], holding one of the codes below. Move scans treat 0
    /// (empty) and 1 (bubble) as passable and any value above 1 as blocking.
    /// </summary>
    public static int[,] aiGrid77 = new int[iGridLineCount, iGridLineCount];
    public static int[,] aiGrid77_old = new int[iGridLineCount, iGridLineCount];
    /// <summary>
    /// Set to -1 in every cell by InitializeTileAttr.
    /// </summary>
    public static int[,] aiGrid77_bubble = new int[iGridLineCount, iGridLineCount];
    public static float fBubbleRayDist;
    /// <summary>
    /// Fraction of a cell width used for fBubbleRayDist.
    /// </summary>
    public static float fBubbleRayDistbias = 0.47f;
    public static int iCurBubbleCount;
    public static int iCurStageid = 0;
    public static int iCurLevelid = 0;
    public static bool bCheckMistake;
    public static int iCurBlockPosX = -1;
    public static int iCurBlockPosY = -1;

    /// <summary>
    /// Cell codes; ib1x2..ib4x1 double as indices into aTableAttr and as the values written into
    /// aiGrid77 for each block.
    /// </summary>
    public static int iEmpty = 0;
    public static int ibubble = 1;
    public static int iattached = 2;
    public static int ib1x1 = 3;
    public static int ib1x2 = 4;
    public static int ib1x3 = 5;
    public static int ib1x4 = 6;
    public static int ib2x1 = 7;
    public static int ib3x1 = 8;
    public static int ib4x1 = 9;

    /// <summary>
    /// Shape of one block code: iSpace is the number of cells it covers, bX means it lies and
    /// slides along x, bY along y.
    /// </summary>
    public struct srBlock1Attr {
        public int iSpace;
        public bool bX;
        public bool bY;
    };

    static int iAttributeCount = 10;
    /// <summary>
    /// Indexed by the cell codes above, so its length must cover the largest code (ib4x1 = 9).
    /// </summary>
    public static srBlock1Attr[] aTableAttr = new srBlock1Attr[iAttributeCount];

    public Transform trRoot; //prefabs root

    public GameObject goDoorNext;
    public tk2dTextMesh txmhLevelName;
    public tk2dTextMesh txmhLevelIndex;
    [HideInInspector] public bool bRetryMode = false;
    public GameObject goSaveStateLevel;

    [HideInInspector]public int iIceCream = -1;

    public GameObject goCollisionIcecream;

    public GameObject goBtNext;
    cs_bt_next csBtNext;
    public GameObject goBtPrev;
    cs_bt_previous csBtPrev;

    [HideInInspector] public GameObject goIceCream;

    //image-based effect
    public GameObject goSmoke;
    cs_smoke csSmoke;
    public GameObject goSmoke_mid;
    cs_smoke csSmoke_mid;
    public GameObject goSmoke_small;
    cs_smoke csSmoke_small;
    //shader based effect
    public GameObject goBackGroundRed;
    cs_sprite_color_loop csSpriteColorLoop;

    public GameObject goMoveCount;
    cs_movecount csMoveCount;

    /// <summary>
    /// Block prefabs by slot: 0 for ib1x2, 1 for ib1x3, 2 for ib2x1, 3 for ib3x1, as used by the
    /// level builders.
    /// </summary>
    public GameObject[] agPrefab = new GameObject[4];


    //stage, level, array<array<srBock1>>
    static ArrayList alStageSet = new ArrayList();
    //int 회전 10가지,ArrayList(stageinfo), array<level은 ArrayList(levelinfo)<srBlock1>
    static ArrayList alStageSetRot = new ArrayList();

    public static bool bHaveHint = false;
    public static int iSolveCount = 0;
    public static int iMoveCount = 0;
    public static float fScore1 = 0;
    public static bool bModeUnlimited = false;
    public static int iCountUnlimitedStar = 0;
    public static int iCountUnlimitedLevel = 0;
    /// <summary>
    /// Medal read from the saved level state when a level loads through GotoStageLevel.
    /// </summary>
    [HideInInspector]public int iCurMedal;
    public GameObject goModeUnlimited;
    public GameObject goWaiting;
    public GameObject goUnlimitedModeTitle;
    /// <summary>
    /// The spawned block objects in level order; index 0 is the first block of the level.
    /// getSolutionCount rebuilds the puzzle from this list.
    /// </summary>
    public List<GameObject> liHintGameObj = new List<GameObject>(); 
    
    /// <summary>
    /// One block of a level: its cell code and the grid cell it is anchored at (leftmost cell for
    /// horizontal blocks, top cell for vertical ones).
    /// </summary>
    public struct srBlock1 {
        public int iIndex;
        public int iPosX;
        public int iPosY;
    };

    /// <summary>
    /// Measures the grid from two marker objects and precomputes cell centres, fills the block
    /// attribute table, restores the saved stage and level, caches effect components and decides
    /// whether unlimited mode is on.
    /// </summary>
    void Awake() {
        //grid init
        vGridMax = goGridMax.transform.position;
        vGridMin = goGridMin.transform.position;
        vGridsSz = vGridMax - vGridMin;
        // Cell size is the board extent split into iGridLineCount parts. With the markers 6 units
        // apart on x, each cell is 1 unit wide.
        vGrid1Sz = vGridsSz / iGridLineCount;
        // Half a cell, added to each corner so avGrid77 stores centres.
        vGrid1Center = vGrid1Sz / 2;
        for (int i = 0; i < iGridLineCount; i++) {
            for (int j = 0; j < iGridLineCount; j++) {
                Vector3 vnwPos = new Vector3(vGridMin.x, vGridMin.y, vGridMin.z);
                vnwPos.x += j * vGrid1Sz.x;
                vnwPos.y += i * vGrid1Sz.y;
                vnwPos = vnwPos + vGrid1Center;
                // Example with min (0,0) and 1-unit cells: j = 2, i = 3 gives (2.5, 3.5).
                avGrid77[j, i] = vnwPos;
            }
        }
        // With 1-unit cells this is 0.47 units.
        fBubbleRayDist = vGrid1Sz.x * fBubbleRayDistbias;

        //block attribute
        aTableAttr[0].iSpace = 0;
        aTableAttr[0].bX = true;
        aTableAttr[0].bY = true;

        // Entry 0 (empty) covers no cells. Bubble and attached cover one cell with neither axis
        // set. Entry 3 is a single cell that may move both ways.
        aTableAttr[1].iSpace = 1;
        aTableAttr[1].bX = false;
        aTableAttr[1].bY = false;

        aTableAttr[2].iSpace = 1;
        aTableAttr[2].bX = false;
        aTableAttr[2].bY = false;

        aTableAttr[3].iSpace = 1;
        aTableAttr[3].bX = true;
        aTableAttr[3].bY = true;

        // Entries 4-6 are vertical blocks of 2, 3 and 4 cells; entries 7-9 are horizontal blocks
        // of the same lengths.
        aTableAttr[4].iSpace = 2;
        aTableAttr[4].bX = false;
        aTableAttr[4].bY = true;

        aTableAttr[5].iSpace = 3;
        aTableAttr[5].bX = false;
        aTableAttr[5].bY = true;

        aTableAttr[6].iSpace = 4;
        aTableAttr[6].bX = false;
        aTableAttr[6].bY = true;

        aTableAttr[7].iSpace = 2;
        aTableAttr[7].bX = true;
        aTableAttr[7].bY = false;

        aTableAttr[8].iSpace = 3;
        aTableAttr[8].bX = true;
        aTableAttr[8].bY = false;

        aTableAttr[9].iSpace = 4;
        aTableAttr[9].bX = true;
        aTableAttr[9].bY = false;

        //get User Pref
        iCurStageid = PlayerPrefs.GetInt("stnm");
        // Both ids come from PlayerPrefs, which yields 0 when a key has never been saved, so a
        // first run starts at stage 0 level 0.
        iCurLevelid = PlayerPrefs.GetInt("lv");

        csSmoke = (cs_smoke)goSmoke.GetComponent(typeof(cs_smoke));
        csSmoke_mid = (cs_smoke)goSmoke_mid.GetComponent(typeof(cs_smoke));
        csSmoke_small = (cs_smoke)goSmoke_small.GetComponent(typeof(cs_smoke));
        csSpriteColorLoop = (cs_sprite_color_loop)goBackGroundRed.GetComponent(typeof(cs_sprite_color_loop));
        csMoveCount = (cs_movecount)goMoveCount.GetComponent(typeof(cs_movecount));

        csBtNext = (cs_bt_next)goBtNext.GetComponent(typeof(cs_bt_next));
        csBtPrev = (cs_bt_previous)goBtPrev.GetComponent(typeof(cs_bt_previous));


        goDoorNext.SetActive(false);//초기에 문이열림
        goCollisionIcecream.SetActive(false);


        goSmoke.SetActive(false);
        goSmoke_mid.SetActive(false);
        goSmoke_small.SetActive(false);

        // The stage id that equals the last index of the nation list selects unlimited mode. The
        // flag is static, so it stays set for every later level load until Awake runs again.
        if (iCurStageid == cs_finger_nation.asNationName.Length - 1) {
            bModeUnlimited = true;
        }
        else
        {
            bModeUnlimited = false;
        }

        // Unlimited mode shows no nation name.
        txmhLevelName.text = bModeUnlimited ? "" : cs_finger_nation.asNationName[iCurStageid];

        if (bModeUnlimited)
        {
            goUnlimitedModeTitle.SetActive(true);
        }
        else
        {
            goUnlimitedModeTitle.SetActive(false);
        }

        if(bModeUnlimited)
        {
            goWaiting.SetActive(true);
        }
    }

    // Use this for initialization
    void Start() {
        // Switches the UI to unlimited mode first. GotoStageLevel then sees bModeUnlimited and
        // generates a random park instead of loading a map.
        if (bModeUnlimited) {
            cs_mode_unlimited csModeUnlimited = (cs_mode_unlimited)goModeUnlimited.GetComponent(typeof(cs_mode_unlimited));
            csModeUnlimited.ChangeToUnlimited();
        }
        iCountUnlimitedStar = 0;
        GotoStageLevel(iCurStageid, iCurLevelid);


    }

    /// <summary>
    /// Converts a screen point to the world point where the main camera's ray crosses the z = 0
    /// plane.
    /// </summary>
    public static Vector3 GetWorldPos(Vector2 screenPos) {
        var ray = UnityEngine.Camera.main.ScreenPointToRay(screenPos);
        // Ray parameter at which origin.z + t * direction.z equals 0.
        float dist = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(dist);
    }

    /// <summary>
    /// Scans outward from cell (iX, iY) for block code iID and returns the free cells in each
    /// direction: x = +x, y = -x, z = +y, w = -y. When a scan reaches the board edge with no
    /// blocking cell, the count c is stored as -10 - c, so any value at or below -10 means the
    /// block can slide off that side. Long blocks scan only along their axis, single-cell codes
    /// scan all four directions, and code 0 returns all zeros. Callers erase the block from
    /// aiGrid77 first so the scan does not stop on its own cells.
    /// </summary>
    public Vector4 fnvGetMoveCount(int iID, int iX, int iY) {
        int iLastLineNum = iGridLineCount - 1;
        int iFirstLineNum = 0;
        float fErrCode = -10.0f;
        Vector4 vResult = new Vector4(0,0,0,0);

        // Blocks longer than one cell scan only their own axis, chosen by bX.
        if (aTableAttr[iID].iSpace > 1) {
            if (aTableAttr[iID].bX == true) {
                for (int x = iX + 1; x < iGridLineCount; x++) {
                    // Codes 0 and 1 are passable, anything from 2 upward stops the scan.
                    if (aiGrid77[x, iY] > 1) break;
                    vResult.x += 1;
                    if (x == iLastLineNum) {
                        // Reached the last column still free: 3 free cells become -10 - 3 = -13.
                        vResult.x = fErrCode + -1.0f * vResult.x;
                    }
                }
                for (int x = iX - 1; x >= 0; x--) {
                    if (aiGrid77[x, iY] > 1) break;
                    vResult.y += 1;
                    if (x == iFirstLineNum) {
                        vResult.y = fErrCode + -1.0f * vResult.y;
                    }
                } 
            } else {
                for (int y = iY + 1; y < iGridLineCount; y++) {
                    if (aiGrid77[iX, y] > 1) break;
                    vResult.z += 1;
                    if (y == iLastLineNum) {
                        vResult.z = fErrCode + -1.0f * vResult.z;
                    }
                }
                for (int y = iY - 1; y >= 0; y--) {
                    if (aiGrid77[iX, y] > 1) break;
                    vResult.w += 1;
                    if (y == iFirstLineNum) {
                        vResult.w = fErrCode + -1.0f * vResult.w;
                    }
                }
            }


            // A block already at the edge has no room on that side; the scan toward the edge had
            // no cells, so mark it -10.
            if (aTableAttr[iID].bX == true) {
                if (iX == iLastLineNum) vResult.x = fErrCode;
                if (iX == iFirstLineNum) vResult.y = fErrCode;
            } else {
                if (iY == iLastLineNum) vResult.z = fErrCode;
                if (iY == iFirstLineNum) vResult.w = fErrCode;
            }

            //because block is larege
            if (aTableAttr[iID].bX == true) {
                // The +x scan started at the leftmost cell and counted the block's own vacated
                // cells, so iSpace - 1 is removed. Example: ib2x1 at iX = 2 on a clear row counts
                // x = 3,4,5, giving -13, then -13 + 1 = -12, which means 2 truly free cells beyond
                // the block's right end.
                if (vResult.x > 0) {
                    vResult.x = vResult.x - (aTableAttr[iID].iSpace -1);
                }
                if (vResult.x < 0) {
                    vResult.x = vResult.x + (aTableAttr[iID].iSpace -1);
                }
            } else {
                // Vertical blocks are anchored at their top cell, so the downward scan is the one
                // that crossed the block's own cells.
                if (vResult.w > 0) {
                    vResult.w = vResult.w - (aTableAttr[iID].iSpace - 1);
                }
                if (vResult.w < 0) {
                    vResult.w = vResult.w + (aTableAttr[iID].iSpace - 1);
                }
            }
        } else if (aTableAttr[iID].iSpace == 1) {
            //space 1 , no direction
            for (int x = iX + 1; x < iGridLineCount; x++) {
                if (aiGrid77[x, iY] > 1) break;
                vResult.x += 1;
                if (x == iLastLineNum) {
                    vResult.x = fErrCode + -1.0f * vResult.x;
                }
            }
            for (int x = iX - 1; x >= 0; x--) {
                if (aiGrid77[x, iY] > 1) break;
                vResult.y += 1;
                if (x == iFirstLineNum) {
                    vResult.y = fErrCode + -1.0f * vResult.y;
                }
            }
            for (int y = iY + 1; y < iGridLineCount; y++) {
                if (aiGrid77[iX, y] > 1) break;
                vResult.z += 1;
                if (y == iLastLineNum) {
                    vResult.z = fErrCode + -1.0f * vResult.z;
                }
            }
            for (int y = iY - 1; y >= 0; y--) {
                if (aiGrid77[iX, y] > 1) break;
                vResult.w += 1;
                if (y == iFirstLineNum) {
                    vResult.w = fErrCode + -1.0f * vResult.w;
                }
            }
        } else {
            //bubble,,no direction,,,ray to size
        }
        // For code 0 the vector is still (0,0,0,0).
        return vResult;
    }
    
    /// <summary>
    /// Clears the cells a block covers, using the same anchor rule as fnCreateTileAttr: horizontal
    /// blocks extend to +x from (iX, iY), vertical blocks extend to -y. Indices outside 0..5 throw.
    /// </summary>
    public void fnEraseTileAttr(int iID, int iX, int iY) {
        if (aTableAttr[iID].iSpace == 1) {
            aiGrid77[iX, iY] = iEmpty;
        } else if (aTableAttr[iID].bX == true) {
            for (int x = 0; x < aTableAttr[iID].iSpace; x++) {
                aiGrid77[iX + x, iY] = iEmpty;
            }
        } else {
            for (int y = 0; y < aTableAttr[iID].iSpace; y++) {
                aiGrid77[iX, iY - y] = iEmpty;
            }                
        }
    }

    /// <summary>
    /// Writes iID into every cell the block covers. Example: ib1x3 at (4, 5) fills (4,5), (4,4) and
    /// (4,3).
    /// </summary>
    public void fnCreateTileAttr(int iID, int iX, int iY) {
        if (aTableAttr[iID].iSpace == 1) {
            aiGrid77[iX, iY] = iID;
        } else if (aTableAttr[iID].bX == true) {
            for (int x = 0; x < aTableAttr[iID].iSpace; x++) {
                aiGrid77[iX + x, iY] = iID;
            }
        } else {
            for (int y = 0; y < aTableAttr[iID].iSpace; y++) {
                aiGrid77[iX, iY - y] = iID;
            }
        }
    }

    /// <summary>
    /// Parses one level map from a Resources TextAsset into a single-stage, single-level
    /// alStageSet. Each "block" element gives a cell index 0..35, an alignment and a length. The
    /// "info" element and any other elements are ignored, and a missing or non-numeric attribute
    /// makes int.Parse throw.
    /// </summary>
    public void LoadLevel1Xml(string sXmlFile) {
        XmlDocument xmlDoc = null;
        XmlElement xmlRoot = null;
        XmlNodeList xmlNodeList = null;
        XmlElement nodeEle = null;

        // A path with no matching resource gives a null asset and fails on .text.
        TextAsset mapxml = (TextAsset)Resources.Load(sXmlFile, typeof(TextAsset));
        XmlTextReader reader = new XmlTextReader(new StringReader(mapxml.text));
        // Keeps the parser from resolving external entities or DTDs.
        reader.XmlResolver = null;
        xmlDoc = new XmlDocument();
        xmlDoc.Load(reader);

        xmlRoot = xmlDoc.DocumentElement;
        xmlNodeList = xmlRoot.ChildNodes;

        // Replaces any previously loaded set, so alStageSet only ever holds the level just loaded.
        alStageSet = new ArrayList();//for clear
        //int stage0
        ArrayList alLevelSet = new ArrayList();
        //Level0
        List<srBlock1> liLevel1 = new List<srBlock1>();
        for (int iNod = 0; iNod < xmlNodeList.Count; iNod++) {
            nodeEle = (XmlElement)xmlNodeList[iNod];
            if (nodeEle.Name.ToLower() == "info") {//info skip

            } else if (nodeEle.Name.ToLower() == "block") {
                int iPos = int.Parse(nodeEle.GetAttribute("pos"));
                int iAlign = int.Parse(nodeEle.GetAttribute("alignment"));
                int iLength = int.Parse(nodeEle.GetAttribute("length"));
                int iConvertID = 0;
                // Alignment 0 is horizontal, anything else is vertical. A length of 2 maps to the
                // two-cell block and any other length maps to the three-cell block.
                if ( iAlign == 0) {
                    iConvertID = iLength == 2 ? ib2x1 : ib3x1;
                } else {
                    iConvertID = iLength == 2 ? ib1x2 : ib1x3;
                }

                srBlock1 bl = new srBlock1();
                bl.iIndex = iConvertID;
                // Map cells count left to right from the top row, while grid y grows upward. For
                // example, pos 14 gives x = 2 and y = 5 - 2 = 3.
                bl.iPosX = iPos % 6;
                bl.iPosY = (5 - iPos / 6);
                liLevel1.Add(bl);
            }
        }
        alLevelSet.Add(liLevel1); //ArrayList(0)=list<Level0>
        alStageSet.Add(alLevelSet); //ArrayList(stage0)=ArrayList(info)=list<level> ,stage0=list<other>,stage1=list<other>,...
    }

    /// <summary>
    /// Runs the random level builder as a coroutine so retries can spread over frames.
    /// </summary>
    public void CreateRandomPark() {
        StartCoroutine(RandomPark ());
    }

    /// <summary>
    /// Clears the board, then generates random parks until one has between MIN_SOLS and MAX_SOLS
    /// solutions. It builds that park exactly as GotoStageLevel builds a map level, using nation
    /// 0's sprites, and starts the smoke and counters. It does not touch saved progress, medals or
    /// the next/previous buttons.
    /// </summary>
    IEnumerator RandomPark(){

        // Destroy is deferred to the end of the frame, so old blocks still exist while this frame
        // runs.
        destroyChildAll(trRoot);
        goCollisionIcecream.SetActive(false);
        goSmoke.SetActive(false);
        goSmoke_mid.SetActive(false);
        goSmoke_small.SetActive(false);
        csSpriteColorLoop.end();
        goIceCream = null;

        int iNationID = 0;
        int iLevelID = 0;

        // The generated level becomes the only entry in alStageSet.
        alStageSet = new ArrayList();//for clear

        //int stage0
        ArrayList alLevelSet = new ArrayList();

        //inifite stages
        //Level0
        List<srBlock1> liLevel1 = new List<srBlock1>();

        System.Random R = new System.Random();

        int MIN_SOLS= 5; //minimum number of correct solutions
        int MAX_SOLS= 15; //maximun number of correct solutions
        int MIN_THREE_RATE= 40; //minimum percentages of 1x3 vertical plates
        int MAX_THREE_RATE= 60; // maximum percentages of 1x3 vertical plates
        int MIN_BLOCK_NUM= 4;
        int MAX_BLOCK_NUM= 11;

        // System.Random.Next excludes the upper bound, so blocks range from 4 to 10 and the
        // three-long rate from 40 to 59.
        int BLOCK_NUM= R.Next(MIN_BLOCK_NUM, MAX_BLOCK_NUM); //number of blocks
        int THREE_RATE= R.Next(MIN_THREE_RATE, MAX_THREE_RATE); // percentages of 1x3 vertical plates

        cpark.park parkRandom;

        while (true)
        {
            // The 6, 6 board matches iGridLineCount.
            parkRandom = cpark.parkLogic.generatePark (6, 6, BLOCK_NUM, THREE_RATE);

            if(parkRandom == null) {
                // A null park or a null solution queue retries straight away through continue,
                // without reaching the wait below.
                continue;
            }

            Queue<cpark.park> solutions = cpark.parkSpaceLogic.StartSearch (parkRandom);

            if(solutions == null) {
                continue;
            }

            // Only a puzzle with 5 to 15 solutions is accepted. Its blocks are converted with the
            // same cell and alignment mapping as LoadLevel1Xml.
            if ( solutions.Count >= MIN_SOLS && solutions.Count <= MAX_SOLS ) {
                for (int i = 0; i < parkRandom.count; i++) {
                    int iPos = parkRandom.pos[i];
                    int iAlign = parkRandom.alignment[i]; 
                    int iLength = parkRandom.length[i];
                    int iConvertID = 0;
                    if (iAlign == 0) {
                        iConvertID = iLength == 2 ? ib2x1 : ib3x1;
                    } else {
                        iConvertID = iLength == 2 ? ib1x2 : ib1x3;
                    }
                    srBlock1 bl = new srBlock1();
                    bl.iIndex = iConvertID;
                    bl.iPosX = iPos % 6;
                    bl.iPosY = (5 - iPos / 6);
                    liLevel1.Add(bl);

                }
                break;
            }

            // Yields between rejected attempts so a long search does not block a single frame.
            yield return new WaitForSeconds(0.000001f);
        }

        alLevelSet.Add(liLevel1); //ArrayList(0)=list<Level1>
        alStageSet.Add(alLevelSet); //ArrayList(stage0)=ArrayList(info)=list<level> ,stage0=list<other>,stage1=list<other>,...

        // Selects the single stage and level just stored in alStageSet.
        iCurStageid = 0;
        iCurLevelid = 0;
        //get stage info xml
        //get level info, set currect g name
        ArrayList arValue = alStageSet[iCurStageid] as ArrayList;
        List<srBlock1> liValue = arValue[iCurLevelid] as List<srBlock1>;

        // The grid must be cleared before the loop below writes each block into it.
        InitializeTileAttr();
        bCheckMistake = false;

        // Hands the new level to the hint system and marks hints as ready.
        cs_hint.iStageHintCount = arValue.Count;
        cs_hint.iLevel = iCurLevelid;
        cs_hint.lvBlockID.Clear();
        cs_hint.bHintReady = true;

        // Spawns one prefab per block at its anchor cell, registers it in aiGrid77 and in
        // liHintGameObj, skins it with the nation sprite and tells the piece its tile. Codes ib1x4
        // and ib4x1 produce no object and no grid cells.
        iIceCream = -1;
        liHintGameObj.Clear();
        for (int iLi = 0; iLi < liValue.Count; iLi++) {
            int iIndex = liValue[iLi].iIndex;
            int iPosX = liValue[iLi].iPosX;
            int iPosY = liValue[iLi].iPosY;

            if (iIndex == ib1x2) {
                GameObject go = Instantiate(agPrefab[0], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iNationID]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;
            } else if (iIndex == ib1x3) {
                GameObject go = Instantiate(agPrefab[1], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iNationID]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

            } else if (iIndex == ib1x4) {
                continue;
            } else if (iIndex == ib2x1) {
                GameObject go = Instantiate(agPrefab[2], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iNationID]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

                // Only the first block, and only if it is a horizontal 2-long piece, becomes the
                // ice cream that must exit. processIceCream relies on this piece being ib2x1.
                if (iLi == 0) {
                    goIceCream = go;
                    setSpriteIcecream(go, cs_finger_nation.asNationName[iNationID]);
                }

            } else if (iIndex == ib3x1) {
                GameObject go = Instantiate(agPrefab[3], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iNationID]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

            } else if (iIndex == ib4x1) {

            }
        }
        // Both are 0 here; the level label and later retries use them.
        iCurStageid = iNationID;
        iCurLevelid = iLevelID;
       
        // Shows the 1-based level number over the saved stage's level count, for example "01/20".
        txmhLevelIndex.text = string.Format("{0:00}/{1:00}", iCurLevelid + 1, getLevelsCount());
        txmhLevelIndex.Commit();
        // Recounts solutions from the blocks actually spawned.
        iSolveCount = getSolutionCount();
        iMoveCount = 0;


        //1.5 sec run
        Vector3 vSmoke = cs_hint.getIcecreamPosOffset(goIceCream);
        vSmoke.z = goSmoke.transform.position.z;
        goSmoke.transform.position = vSmoke;
        goSmoke.SetActive(true);
        goSmoke_mid.transform.position = vSmoke;
        goSmoke_mid.SetActive(true);
        goSmoke_small.transform.position = vSmoke;
        goSmoke_small.SetActive(true);

        // The three smoke layers start 0.5 s apart and get matching time offsets of 0, 0.5 and 1.0
        // in their handlers.
        LeanTween.delayedCall(0.05f, this.csSmokeRun);
        LeanTween.delayedCall(0.55f, this.csSmokeRun_mid);
        LeanTween.delayedCall(1.05f, this.csSmokeRun_small);
        csMoveCount.refresh(iMoveCount, iSolveCount);

        // Hides the waiting overlay once the random level is on screen and keeps the exit door
        // shut.
        if (bModeUnlimited) {
            LeanTween.delayedCall(0.05f, this.hideWaiting);
            goDoorNext.SetActive(false);
        }
        csSpriteColorLoop.begin();
    }

    /// <summary>
    /// Called through LeanTween after a random level is built.
    /// </summary>
    void hideWaiting() {
        goWaiting.SetActive(false);
    }

    /// <summary>
    /// Loads stage iStRot, level iLvRot from its XML map and builds it on the board, or in
    /// unlimited mode ignores both arguments and builds a random park. It saves both ids to
    /// PlayerPrefs, restores the level's medal from saved state and refreshes the navigation
    /// buttons, the counters and the effects.
    /// </summary>
    public void GotoStageLevel(int iStRot, int iLvRot) {
        if(bModeUnlimited) {
            CreateRandomPark();
            return;
        }

        // Same reset as RandomPark: old blocks, ice cream collider, smoke and background loop.
        destroyChildAll(trRoot);
        goCollisionIcecream.SetActive(false);
        goSmoke.SetActive(false);
        goSmoke_mid.SetActive(false);
        goSmoke_small.SetActive(false);
        csSpriteColorLoop.end();
        goIceCream = null;



        // Saved before loading so getLevelsCount, which reads the "stnm" key, already reflects the
        // new stage.
        iCurStageid = iStRot;
        iCurLevelid = iLvRot;
        // The country is saved with the level, so getLevelsCount and the level page follow a jump
        // to another country.
        PlayerPrefs.SetInt("stnm", iCurStageid);
        PlayerPrefs.SetInt("lv", iCurLevelid);

        //load level xml
        string sPrefabAssetFormat = "Map_{0:D2}_{1:D2}";
        // Builds the resource path "map/SS/Map_SS_LL". Stage 3, level 12 gives "map/03/Map_03_12".
        string sPrefabAssetFormatLow = "{0:D2}";
        int iStRotCopy = iCurStageid;
        int iLvRotCopy = iCurLevelid;
        LoadLevel1Xml("map/" + string.Format(sPrefabAssetFormatLow, iStRotCopy) + "/" + string.Format(sPrefabAssetFormat, iStRotCopy, iLvRotCopy));

        // The loaded map is always stored as stage 0, level 0 of alStageSet. The real ids are kept
        // in the copies and restored after the blocks are built.
        iCurStageid = 0;//get one level -> [0], many levels -> {1~20}
        iCurLevelid = 0;
        //get stage info xml
        //get level info, set currect g name
        ArrayList arValue = alStageSet[iCurStageid] as ArrayList;
        List<srBlock1> liValue = arValue[iCurLevelid] as List<srBlock1>;

        InitializeTileAttr();
        bCheckMistake = false;

        cs_hint.iStageHintCount = arValue.Count;
        cs_hint.iLevel = iCurLevelid;
        cs_hint.lvBlockID.Clear();
        cs_hint.bHintReady = true;

        iIceCream = -1;
        liHintGameObj.Clear();
        for (int iLi = 0; iLi < liValue.Count; iLi++) {
            int iIndex = liValue[iLi].iIndex;
            int iPosX = liValue[iLi].iPosX;
            int iPosY = liValue[iLi].iPosY;

            if (iIndex == ib1x2) {
                GameObject go = Instantiate(agPrefab[0], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iStRotCopy]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;
            } else if (iIndex == ib1x3) {
                GameObject go = Instantiate(agPrefab[1], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iStRotCopy]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

            } else if (iIndex == ib1x4) {
                continue;
            } else if (iIndex == ib2x1) {
                GameObject go = Instantiate(agPrefab[2], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iStRotCopy]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

                if (iLi == 0) {
                    goIceCream = go;
                    setSpriteIcecream(go, cs_finger_nation.asNationName[iStRotCopy]);
                }

            } else if (iIndex == ib3x1) {
                GameObject go = Instantiate(agPrefab[3], avGrid77[iPosX, iPosY], Quaternion.identity) as GameObject;
                go.transform.parent = trRoot;
                fnCreateTileAttr(iIndex, iPosX, iPosY);
                liHintGameObj.Add(go);

                setSpriteWithFindChildbyNationname(go, cs_finger_nation.asNationName[iStRotCopy]);

                cs_piece1 csPiece = (cs_piece1)go.GetComponent(typeof(cs_piece1));
                csPiece.iXtile = iPosX;
                csPiece.iYtile = iPosY;

            } else if (iIndex == ib4x1) {

            }
        }
        // Restores the real ids so retries, next-level logic and the save key use them.
        iCurStageid = iStRotCopy;
        iCurLevelid = iLvRotCopy;

        // Same "01/20" style label as in RandomPark.
        txmhLevelIndex.text = string.Format("{0:00}/{1:00}", iCurLevelid + 1, getLevelsCount());
        txmhLevelIndex.Commit();

        cs_save_state_level csSaveStateLv = (cs_save_state_level)goSaveStateLevel.GetComponent(typeof(cs_save_state_level));
        // The save state is stored under the map name, for example "Map_03_12", and defaults to 0
        // when absent.
        int iSaveEninfo3 = PlayerPrefs.GetInt(string.Format(sPrefabAssetFormat, iCurStageid, iCurLevelid),0);
        iCurMedal = csSaveStateLv.getEninfo3Medal(iSaveEninfo3);
        //update current enable move count and stage info
        iSolveCount = getSolutionCount();
        // Each load starts with no moves counted.
        iMoveCount = 0;

        //1.5 sec run
        Vector3 vSmoke = cs_hint.getIcecreamPosOffset(goIceCream);
        vSmoke.z = goSmoke.transform.position.z;
        goSmoke.transform.position = vSmoke;
        goSmoke.SetActive(true);
        goSmoke_mid.transform.position = vSmoke;
        goSmoke_mid.SetActive(true);
        goSmoke_small.transform.position = vSmoke;
        goSmoke_small.SetActive(true);

        // Each button is enabled according to its own check for the new position.
        csBtNext.setOnOff(csBtNext.checkNext());
        csBtPrev.setOnOff(csBtPrev.checkPrev());

        LeanTween.delayedCall(0.05f, this.csSmokeRun);
        LeanTween.delayedCall(0.55f, this.csSmokeRun_mid);
        LeanTween.delayedCall(1.05f, this.csSmokeRun_small);
        csMoveCount.refresh(iMoveCount, iSolveCount);
        csSpriteColorLoop.begin();
    }

    /// <summary>
    /// Rebuilds the puzzle from the live block objects and returns how many solutions the solver
    /// finds, or -1 when it returns none. Each block is encoded as cell-alignment-length, with
    /// entries separated by commas, wrapped as "{6x6:...}".
    /// </summary>
    public int getSolutionCount() {

        string sResolveExpr = string.Empty;
        for (int iLi=0; iLi<liHintGameObj.Count; iLi++) {
            GameObject goFB = liHintGameObj[iLi];
            Vector2 vPos = convertV3toGrid(goFB.transform.position);
            // Inverse of the load mapping: grid (2, 3) gives 2 + (5 - 3) * 6 = 14.
            int iCorePos = (int)vPos.x + ((5 - (int)vPos.y) * 6);
            cs_piece1 csFB = goFB.GetComponent<cs_piece1>();
            int iAlign = 0;
            if ( csFB.bAxisY)
                iAlign = 1;//y
            int iLength = csFB.iPiceceCount;

            // The first entry opens the expression and the last one closes it with "}".
            if (iLi == 0) {
                sResolveExpr = "{6x6:" + iCorePos + "-" + iAlign + "-" + iLength;
            } else if ( iLi == liHintGameObj.Count-1) {
                sResolveExpr = sResolveExpr + "," + iCorePos + "-" + iAlign + "-" + iLength + "}";
            } else {
                sResolveExpr = sResolveExpr + "," + iCorePos + "-" + iAlign + "-" + iLength;
            }
        }

        // Block order follows liHintGameObj, so the first block, the ice cream, stays first.
        cpark.park SolvePark = new cpark.park(sResolveExpr);

        Queue<cpark.park> solutions = cpark.parkSpaceLogic.StartSearch(SolvePark);
        if (solutions == null) {
            return -1;
        }
        return solutions.Count;
    }

    /// <summary>
    /// The three handlers below are scheduled by the level builders. Each skips its layer when that
    /// object has been destroyed.
    /// </summary>
    void csSmokeRun() {
        if (goSmoke != null) {
            csSmoke.setTimeDt(0.0f);
            csSmoke.run();
        }
    }

    void csSmokeRun_mid() {
        if (goSmoke_mid != null) {
            csSmoke_mid.setTimeDt(0.5f);
            csSmoke_mid.run();
        }
    }

    void csSmokeRun_small() {
        if (goSmoke_small != null) {
            csSmoke_small.setTimeDt(1.0f);
            csSmoke_small.run();
        }
    }

    /// <summary>
    /// Opens the exit door after 0.5 s. The call is tied to this gameObject so endNextOff can
    /// cancel it.
    /// </summary>
    public void beginNextDelay() {
        LeanTween.delayedCall(gameObject, 0.5f, this.beginNext);
    }
    public void beginNext() {
        cs_door_next.bDoorNext = true;
        goDoorNext.SetActive(true);
    }
    public void closeLevelClear() {
        goDoorNext.SetActive(false);
    }
    /// <summary>
    /// Cancels every LeanTween action on this gameObject, including a pending beginNext, before
    /// closing the door.
    /// </summary>
    public void endNextOff() {
        LeanTween.cancel(gameObject);
        goDoorNext.SetActive(false);
    }
    /// <summary>
    /// bRetryMode stops repeated requests from queueing more than one reload. It is cleared only
    /// after the level has been rebuilt in endRetry.
    /// </summary>
    public void beginRetryDelay() {
        if (bRetryMode == false) {
            bRetryMode = true;
            LeanTween.delayedCall(gameObject, 0.5f, this.beginRetry);
        }
    }
    /// <summary>
    /// Same guard as beginRetryDelay but reloads at once.
    /// </summary>
    public void beginRetryUser() {
        if (bRetryMode == false) {
            bRetryMode = true;
            beginRetry();
        }
    }
    public void beginRetry() {
        runRetry();
    }
    public void runRetry() {
        endRetry();
    }
    /// <summary>
    /// Reloads the current level from scratch. In unlimited mode this generates a new random park
    /// instead.
    /// </summary>
    public void endRetry() {
        GotoStageLevel(iCurStageid, iCurLevelid);
        bRetryMode = false; //option retry reset
    }

    public int getStageSetCount() {
        // The playable countries: the last entry is the ComingSoon placeholder.
        return cs_finger_nation.asNationName.Length - 1;
    }
    /// <summary>
    /// Reads the stage from PlayerPrefs rather than iCurStageid.
    /// </summary>
    public int getLevelsCount() {
        return cs_finger_nation.aiNationLvCount[PlayerPrefs.GetInt("stnm")];
    }
    /// <summary>
    /// Counts the blocks stored in alStageSet for the current ids.
    /// </summary>
    public int getBlocksCount() {
        ArrayList arValue = alStageSet[iCurStageid] as ArrayList;
        List<srBlock1> liValue = arValue[iCurLevelid] as List<srBlock1>;
        return liValue.Count;
    }

    /// <summary>
    /// Marks every cell empty and every bubble slot -1.
    /// </summary>
    public void InitializeTileAttr() {
        for (int iRow = 0; iRow < iGridLineCount; iRow++) {
            for (int iCol = 0; iCol < iGridLineCount; iCol++) {
                aiGrid77[iCol, iRow] = iEmpty;
                aiGrid77_bubble[iCol, iRow] = -1;
            }
        }
    }

    /// <summary>
    /// Copies the whole occupancy grid into aiGrid77_old cell by cell.
    /// </summary>
    public void saveGrid77_old() {
        for (int iRow = 0; iRow < iGridLineCount; iRow++) {
            for (int iCol = 0; iCol < iGridLineCount; iCol++) {
                aiGrid77_old[iCol, iRow] = aiGrid77[iCol, iRow];
            }
        }
    }

    /// <summary>
    /// Moves to the next level or, after a stage's last level, to level 0 of the next stage.
    /// Nothing happens after the last playable stage. With 20 levels, level 18 goes to level 19,
    /// and level 19 goes to the next stage.
    /// </summary>
    public void gotoNextStageAndLevel() {
        int iMaxLevels;
        if(!bModeUnlimited) {
            iMaxLevels = getLevelsCount ();
        } else {
            // Unlimited mode never runs out of levels, so it always takes the first branch, which
            // builds a new random park.
            iMaxLevels = int.MaxValue;
        }
        int iMaxRot = getStageSetCount();
        int iLevel = iCurLevelid;
        int iStage = iCurStageid;
        int iLevelNext = iLevel + 1;
        int iStageNext = 0;
        if (iLevelNext<iMaxLevels) {
            GotoStageLevel(iStage, iLevelNext);
        } else if (iLevelNext == iMaxLevels) {
            iStageNext = iStage + 1;
            if (iStageNext < iMaxRot) {
                GotoStageLevel(iStageNext, 0);
            } else {
                //end of game
            }
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes the object itself and searches only active children. It
    /// returns the first object with that exact name, or null.
    /// </summary>
    public GameObject getChildGameObject(GameObject fromGameObject, string withName) {
        Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts) if (t.gameObject.name == withName) return t.gameObject;
        return null;
    }
    /// <summary>
    /// Walks from the last child down so GetChild indexes stay valid while destroying.
    /// </summary>
    void destroyChildAll(Transform trParent) {
        int childCount = trParent.childCount;
        for (int i = childCount-1; i >= 0; i--) {
            Destroy(trParent.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// The static stage lists outlive this component, so they are emptied when it is disabled.
    /// </summary>
    void OnDisable() {
        //보관되어진 ArrayList의 메모리는 해제되지않음으로 clone시전 원본을 클리어한다.
        alStageSet.Clear();
        alStageSetRot.Clear();
    }

    /// <summary>
    /// Rounding adds half a cell and then subtracts one to undo the cell-centre offset used in
    /// avGrid77.
    /// </summary>
    public Vector2 convertV3toGrid(Vector3 vPos) {
        // Example with min (0,0) and 1-unit cells: the centre (2.5, 3.5) gives (2.5 + 0.5) / 1 = 3
        // on x and 4 on y, and after the -1 this is cell (2, 3).
        int iX = Mathf.RoundToInt((vPos.x - vGridMin.x + vGrid1Center.x) / vGrid1Sz.x);
        int iY = Mathf.RoundToInt((vPos.y - vGridMin.y + vGrid1Center.y) / vGrid1Sz.y);
        return new Vector2(iX-1 ,iY-1);
    }

    /// <summary>
    /// Checks whether the ice cream can slide out through the right edge and, if it can, animates
    /// it off the board. It uses the same conversion as convertV3toGrid to find the block's left
    /// cell.
    /// </summary>
    public void processIceCream() {
        if (null != goIceCream) {
            Vector3 vPos = goIceCream.transform.position;
            int iX = Mathf.RoundToInt((vPos.x - vGridMin.x + vGrid1Center.x) / vGrid1Sz.x);
            int iY = Mathf.RoundToInt((vPos.y - vGridMin.y + vGrid1Center.y) / vGrid1Sz.y);
            // The ice cream is always treated as a horizontal two-cell block.
            int iID = ib2x1;
            // Erases the block before scanning so its own cells read as free, then writes it back
            // unchanged.
            fnEraseTileAttr(iID, iX-1, iY-1);
            Vector4 vRet = fnvGetMoveCount(iID, iX-1, iY-1);
            fnCreateTileAttr(iID, iX-1, iY-1);

            // Only values below -10 count as a clear exit path to the right.
            if (vRet.x < -10.0f) {
                goCollisionIcecream.SetActive(true);
                // Example: vRet.x = -12 gives 2 free cells, plus a margin of 3, which makes 5 and
                // a 0.45 s slide.
                float fSpace = Mathf.Abs(vRet.x) - 10.0f;
                fSpace += 3; //margin space
                // Slides on x only, to two cells beyond the centre of the last column.
                LeanTween.move(goIceCream, new Vector3(avGrid77[iGridLineCount-1, 0].x + (vGrid1Sz.x * 2), vPos.y, vPos.z), fSpace * 0.09f).setOnComplete(processIceCreamMoveCount);

                GameManager.Instance().Effect_sound("sound/drag01_00");

                // The ice cream is leaving, so any hint in progress is skipped.
                cs_hint csHint = (cs_hint)GameObject.Find("em_hint").GetComponent(typeof(cs_hint));
                csHint.skipHint();
            }
        }
    }

    /// <summary>
    /// Runs when the exit slide ends: counts the final move, plays the oven sound and schedules the
    /// door through beginNextDelay.
    /// </summary>
    void processIceCreamMoveCount() {
        iMoveCount++;
        csMoveCount.refresh(iMoveCount, iSolveCount);

        GameManager.Instance().Effect_sound("sound/oven_open2");

        LeanTween.delayedCall(0.1f, this.beginNextDelay);
    }

    /// <summary>
    /// Builds a sprite name "oven_bread_&lt;nation lowercased&gt;_&lt;shape&gt;", taking the shape
    /// from the object's name, so clone names still match. "1x2" is checked before "2x1" and "1x3".
    /// </summary>
    public string getNationBreadName(string sNation, string sGoName) {
        //oven_bread_fr_ << piece name
        string sPieceName = "oven_bread_" + sNation.ToLower() + "_";
        if (sGoName.Contains("1x2") ) {
            sPieceName += "1x2";
        } else if (sGoName.Contains("2x1")) {
            sPieceName += "2x1";
        } else if (sGoName.Contains("1x3")) {
            sPieceName += "1x3";
        } else {
            // Any name without 1x2, 2x1 or 1x3 falls back to 3x1.
            sPieceName += "3x1";
        }
        return sPieceName;
    }

    /// <summary>
    /// Same naming as getNationBreadName with "_dark" appended, used to mark the ice cream piece.
    /// </summary>
    public string getNationIcecreamName(string sNation, string sGoName) {
        //oven_bread_fr_ << piece name
        string sPieceName = "oven_bread_" + sNation.ToLower() + "_";
        if (sGoName.Contains("1x2")) {
            sPieceName += "1x2";
        } else if (sGoName.Contains("2x1")) {
            sPieceName += "2x1";
        } else if (sGoName.Contains("1x3")) {
            sPieceName += "1x3";
        } else {
            sPieceName += "3x1";
        }
        return sPieceName + "_dark";
    }

    /// <summary>
    /// Reskins both the "Sprite" and "Sprite_s" children of a block for a nation. A child that is
    /// missing makes GetComponent fail on null.
    /// </summary>
    public void setSpriteWithFindChildbyNationname(GameObject goObj, string sNationName) {
        GameObject goChild = null;
        tk2dSprite sp = null;
        string sName = "";

        goChild = getChildGameObject(goObj, "Sprite");
        sp = (tk2dSprite)goChild.GetComponent(typeof(tk2dSprite));
        sName = getNationBreadName(sNationName, goObj.name);
        // A name that resolves to id 0 leaves the current sprite unchanged.
        if (sp.GetSpriteIdByName(sName) != 0) {
            sp.SetSprite(sName);
        }

        goChild = getChildGameObject(goObj, "Sprite_s");
        sp = (tk2dSprite)goChild.GetComponent(typeof(tk2dSprite));
        sName = getNationBreadName(sNationName, goObj.name);
        if (sp.GetSpriteIdByName(sName) != 0) {
            sp.SetSprite(sName);
        }
    }

    /// <summary>
    /// Applies the dark variant to both sprite children, with the same id-0 check as
    /// setSpriteWithFindChildbyNationname.
    /// </summary>
    public void setSpriteIcecream(GameObject goObj, string sNationName) {
        GameObject goChild = null;
        tk2dSprite sp = null;
        string sName = "";

        goChild = getChildGameObject(goObj, "Sprite");
        sp = (tk2dSprite)goChild.GetComponent(typeof(tk2dSprite));
        sName = getNationIcecreamName(sNationName, goObj.name);
        if (sp.GetSpriteIdByName(sName) != 0) {
            sp.SetSprite(sName);
        }

        goChild = getChildGameObject(goObj, "Sprite_s");
        sp = (tk2dSprite)goChild.GetComponent(typeof(tk2dSprite));
        sName = getNationIcecreamName(sNationName, goObj.name);
        if (sp.GetSpriteIdByName(sName) != 0) {
            sp.SetSprite(sName);
        }
    }
}
