/*
 * Draws gold, distance and score as digit sprites every frame under three anchor objects. It keeps
 * one pool per digit 0 to 9: each Update hides every pooled sprite, then DrawNumbers takes the
 * digit list from CommonFuns.GetNumbers and reuses an inactive sprite of that digit, or clones
 * PauseNumbers[digit] when none is free. Pools therefore only grow to the most copies of a digit
 * shown at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PauseMenu :MonoBehaviour{


    #region 变量声明
    public Statistics3d Info;

    public Player PlayerIns;

    public GameObject ScoreStartPosition;
    public GameObject DistanceStartPosition;
    public GameObject GoldStartPosition;

    /// <summary>
    /// These prefabs are indexed by digit value, and ten entries are needed because each pool index
    /// selects the PauseNumbers entry with the same index.
    /// </summary>
    public GameObject[] PauseNumbers;

    public float NumberWidth;
    public float NumberHeight;

    /// <summary>
    /// This is the local x step between digits; digit i sits at startx plus i times this value, so
    /// an interval of 0.5 places the third digit at x 1.
    /// </summary>
    public float NumberInterval;

    private int CurrentScore;
    private int CurrentDistance;
    private int CurrentGold;

    private List<NumberList> CurrentNumbers;

    #endregion

    #region 逻辑
    void Start()
    {
        InitNumber();
    }

    private void InitNumber()
    {
        CurrentNumbers = new List<NumberList>();

        for (int i = 0; i < 10; i++)
        {
            NumberList newlist = new NumberList();

            CurrentNumbers.Add(newlist);
        }
    }

    void Update()
    {
        CurrentGold = Info.CurrentGoldCount;
        CurrentDistance = Info.CurrentMeter;
        CurrentScore = Info.CalculateScore();

        // Hiding everything first lets GetNumberGameObject find free sprites again for this
        // frame's three values.
        ClearCurrentNumbers();
        DrawNumbers(CurrentGold, 0, 0, GoldStartPosition);
        DrawNumbers(CurrentDistance, 0, 0, DistanceStartPosition);
        DrawNumbers(CurrentScore, 0, 0, ScoreStartPosition);
    }
    #endregion

    private void ClearCurrentNumbers()
    {
        if (CurrentNumbers==null)
        {
            InitNumber();
        }

        foreach (NumberList OneList in CurrentNumbers)
        {
            foreach (GameObject PauseNumber in OneList.Numbers)
            {
                PauseNumber.active = false;
            }
        }
    }

    private GameObject GetNumberGameObject(int i)
    {
        GameObject pauseGameObject = null;

        // i must be 0 to 9, since only ten pools exist.
        NumberList nlist = CurrentNumbers[i];
        if (nlist.Numbers.Count > 0)
        {
            foreach (GameObject resultobj in nlist.Numbers)
            {
                if (!resultobj.active)
                {
                    pauseGameObject = resultobj;
                    pauseGameObject.active = true;
                    break;
                }
            }
        }

        if (pauseGameObject == null)
        {
            pauseGameObject = (GameObject)Instantiate(PauseNumbers[i]);
            nlist.Numbers.Add(pauseGameObject);
        }

        return pauseGameObject;

    }

    private void DrawNumbers(int number,float startx,float starty,GameObject goparent)
    {
        if (CurrentNumbers == null)
        {
            InitNumber();
        }

        List<int> numbers = CommonFuns.GetNumbers(number);

        for (int i = 0; i < (numbers.Count); i++)
        {
            int n = numbers[i];

            GameObject numberGameObject = GetNumberGameObject(n);

            // Reparenting under the start anchor makes the local position below relative to that
            // value's anchor.
            numberGameObject.transform.parent = goparent.transform;

            numberGameObject.transform.localScale = new Vector3(NumberWidth, NumberHeight, 0);

            Vector3 lpos = numberGameObject.transform.localPosition;
            lpos.x = (startx + i * NumberInterval);
            lpos.y = starty;
            lpos.z = (0);

            numberGameObject.transform.localPosition =lpos;
            numberGameObject.transform.localEulerAngles = Vector3.zero;

        }
    }

    /// <summary>
    /// Moves every pooled sprite far away and deactivates it along with its children; the next
    /// Update reactivates the ones it needs.
    /// </summary>
    public void ClearState()
    {
        for (int i = 0; i < CurrentNumbers.Count; i++)
        {
            NumberList numberList = CurrentNumbers[i];
            for (int j = 0; j < numberList.Numbers.Count; j++)
            {
                GameObject pauseGameObject = numberList.Numbers[j];
                pauseGameObject.transform.position = new Vector3(-1000, -1000, -1000);
                pauseGameObject.SetActiveRecursively(false);
            }
        }
    }

    private class NumberList
    {
        public List<GameObject> Numbers;

        public NumberList()
        {
            Numbers = new List<GameObject>();
        }
    }
}
