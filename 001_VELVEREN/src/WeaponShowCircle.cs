/*
 * Runs a horizontal carousel of WeaponShow cards. Update turns touch drags into a target x for the
 * card strip. DropMoveLeft, DropMoveRight and DropToSlow set targets that suspend touch handling.
 * Each frame ReflashUI eases the strip toward targetGridPos, derives currIndex from the strip's
 * offset to CenterPoint, and scales, fades and greys each card by its distance from centre. Init
 * must run first, because it measures the spacing itemsInvoke that every position formula uses; it
 * also reads the second card, so at least two cards are required.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class WeaponShowCircle : MenuBase
{
    private WeaponShowCircleView view;
    private int currIndex;
    private float startScale;
    private float minScale;
    /// <summary>
    /// World x distance between CenterPoint and LeftPoint. Card i is centred when the strip sits at
    /// CenterPoint.x - i * itemsInvoke.
    /// </summary>
    private float itemsInvoke;
    private float maxLeftDropDistance;
    private float maxRightDropDistance;
    private float dropCheckDist = 30;       //超过该值为拖拽

    private float transformInvoke;

    private Vector2 prevMousePoint;
    private Vector2 startMousePoint;
    /// <summary>
    /// Touch state: isStartDrop marks a touch still under the drag threshold, and isDropping marks
    /// an active drag. Both are cleared when no touch is handled.
    /// </summary>
    private bool isDropping;
    private bool isStartDrop;
    private float moveLerpSpeed = 5f;
    private float targetGridPos;
    /// <summary>
    /// Set by DropMoveLeft and DropMoveRight. While it is true, Update ignores touches and
    /// ReflashUI eases at double speed until the strip is within 1 unit.
    /// </summary>
    private bool isForce;
    private ShopMenu shopMenu;

    private bool isSlowForce;
    private bool canLowForceMove;

    /// <summary>
    /// True while the strip is within 5 units of its target; the choose button is ignored
    /// otherwise.
    /// </summary>
    private bool isArrave = true;
    public bool isUnuseful = false;

    public int CurrIndex
    {
        get
        {
            return currIndex;
        }
    }

    public int TotalWeaponCount
    {
        get
        {
            return view.WeaponShows.Length;
        }
    }

    public bool IsDropping
    {
        get
        {
            return isDropping;
        }
    }

    public void SetUnuseful(bool isUnuseful)
    {
        this.isUnuseful = isUnuseful;
    }

    public WeaponType GetWeaponType
    {
        get
        {
            return view.WeaponShows[currIndex].Type;
        }
    }

    /// <summary>
    /// Scans the cards after the index of SelfData.ChooseWeapon. It returns the highest-index type
    /// for which CheckWeaponListByID is false and Price is at most price, or the chosen weapon if
    /// none qualifies. Example: with the chosen weapon at 1 and cards 2 and 4 qualifying, card 4 is
    /// returned.
    /// </summary>
    public WeaponType GetBestWeaponType(int price)
    {
        int level;
        var bestWeponType = (WeaponType)UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon;
        var nowTypeIndex = GetIndexByWeaponType(bestWeponType);
        for (int i = nowTypeIndex+1; i < view.WeaponShows.Length; i++)
        {
            var type = (int)view.WeaponShows[i].Type;
            var weaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(type, out level);
            if (!UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(type) 
                && weaponData.Price <= price)
            {
                bestWeponType = view.WeaponShows[i].Type;
            }
        }
        return bestWeponType;
    }

    /// <summary>
    /// Returns the first matching index. A missing type logs an error and returns 0, which cannot
    /// be told apart from a real first card.
    /// </summary>
    public int GetIndexByWeaponType(WeaponType type)
    {
        for (int i = 0; i < view.WeaponShows.Length; i++)
        {
            if (view.WeaponShows[i].Type == type)
            {
                return i;
            }
        }
        Debug.LogError("GetWeaponShowGridByType fault");
        return 0;
    }

    public GameObject GetWeaponShowGridByType(WeaponType type)
    {
        for (int i = 0; i < view.WeaponShows.Length; i++)
        {
            if (view.WeaponShows[i].Type == type)
            {
                return view.WeaponShows[i].gameObject;
            }
        }
        Debug.LogError("GetWeaponShowGridByType fault");
        return null;
    }

    /// <summary>
    /// Jumps the strip straight to the card for type. When DropToSlowAction's 0.3 second real-time
    /// wait ends, the next ReflashUI finds the strip within 1 unit, clears isSlowForce and calls
    /// shopMenu.SlowMoveEnd.
    /// </summary>
    public void DropToSlow(WeaponType type, ShopMenu shopMenu)
    {
        this.shopMenu = shopMenu;
        isSlowForce = true;
        int i = 0;
        for (; i < view.WeaponShows.Length; i++)
        {
            if (view.WeaponShows[i].Type == type)
            {
                break;
            }
        }
        if (i >= view.WeaponShows.Length)
        {
            Debug.LogError("没有设置的武器类型");
        }
        currIndex = i;
        // Example: itemsInvoke 200 and index 3 give CenterPoint.x - 600.
        targetGridPos = view.CenterPoint.position.x - currIndex * itemsInvoke;
        view.WeapponShowsGrip.transform.position = new Vector3(targetGridPos, view.WeapponShowsGrip.transform.position.y, view.WeapponShowsGrip.transform.position.z);
        isSlowForce = true;
        canLowForceMove = false;
        StartCoroutine(DropToSlowAction());
    }

    public override void Init()
    {
        if (!hasInit)
        {
            hasInit = true;
            view = GetComponent<WeaponShowCircleView>();
            // Spacing in world units. Dividing it by the UIManager root's x scale converts it
            // before it is handed to InitView.
            itemsInvoke = Mathf.Abs(view.CenterPoint.position.x - view.LeftPoint.position.x);

            //像素坐标转换缩放
            view.InitView(itemsInvoke / UIManager.Instance.transform.localScale.x);

            for (int i = 0; i < view.WeaponShows.Length; i++)
            {
                view.WeaponShows[i].Init();
            }
            // The choose action runs only when the strip has arrived and no drag is under way.
            AddButton(view.ChooseButton, delegate
            {
                if (isArrave && !isDropping)
                {
                    OnChooseButtonClick();
                }
            });
            maxLeftDropDistance = -itemsInvoke / 2;
            maxRightDropDistance = (view.WeaponShows.Length - 1) * itemsInvoke + itemsInvoke / 2;

            startScale = view.WeaponShows[0].transform.localScale.x;
            minScale = startScale / 2;

            transformInvoke = UnityEngine.Vector3.Distance(view.WeaponShows[0].transform.position, view.WeaponShows[1].transform.position);
            targetGridPos = view.WeapponShowsGrip.transform.position.x;
        }
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        // Touches are skipped during an arrow move or DropToSlow, but ReflashUI below still runs.
        if (!isForce && !isSlowForce)
        {
            if (InputHelper.touchCount > 0)
            {
                // A touch while a selected object has "Btn" in its name is treated as no drag, and
                // the strip snaps back to currIndex.
                if(EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.name.Contains("Btn"))
                {
                    Vector2 mousePos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                    if (isDropping)
                    {
                        //开始拖拽
                        if (!isUnuseful)
                        {
                            StopWeaponAnima();
                            // Per-frame horizontal movement, magnified ten times, becomes the
                            // target offset. For example, a 4 pixel move sets the target 40 units
                            // past the strip's current x.
                            DropMoveWithClick((mousePos.x - prevMousePoint.x) * 10f);
                        }
                    }
                    else
                    {
                        //判断是否拖拽
                        if (isStartDrop)
                        {
                            //拖拽
                            if (Mathf.Abs(startMousePoint.x - mousePos.x) > dropCheckDist)
                            {
                                // Once the touch has moved more than dropCheckDist horizontally
                                // from its start, a drag begins and every card's animation is cut
                                // short.
                                isStartDrop = false;
                                isDropping = true;
                                StopWeaponAnima();
                            }
                            else
                            {
                                //普通点击
                            }
                        }
                        else
                        {
                            startMousePoint = mousePos;
                            isStartDrop = true;
                        }
                    }
                    prevMousePoint = mousePos;
                }
                else
                {
                    isDropping = false;
                    isStartDrop = false;
                    targetGridPos = view.CenterPoint.position.x - currIndex * itemsInvoke;
                }
            }
            else
            {
                // Without a touch the target snaps to the card at currIndex, for example
                // CenterPoint.x - 400 for index 2 with spacing 200.
                isDropping = false;
                isStartDrop = false;
                targetGridPos = view.CenterPoint.position.x - currIndex * itemsInvoke;
            }
        }
        StopWeaponAnimaPlus();
        ReflashUI();
    }

    /// <summary>
    /// Sets the target one spacing to the left, which brings the next higher index toward centre.
    /// It also sets isForce, so touches are ignored until the strip arrives.
    /// </summary>
    public void DropMoveRight()
    {
        DropMoveWithClick(-itemsInvoke);
        StopWeaponAnima();
        isForce = true;
        ReflashUI();
    }

    public void DropMoveLeft()
    {
        DropMoveWithClick(itemsInvoke);
        StopWeaponAnima();
        isForce = true;
        ReflashUI();
    }

    IEnumerator DropToSlowAction()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        canLowForceMove = true;
    }

    /// <summary>
    /// Clamps against the strip's current x, not the target. With CenterPoint.x 0, spacing 200 and
    /// five cards, the strip is held at -895 or 95 when moving outward; otherwise the target
    /// becomes current x plus distance.
    /// </summary>
    private void DropMoveWithClick(float distance)
    {
        Vector3 gridPos = view.WeapponShowsGrip.transform.position;
        var gridX = gridPos.x;
        if (gridX >= view.CenterPoint.position.x + itemsInvoke / 2 - 5 && distance >= 0)
        {
            view.WeapponShowsGrip.transform.position = new Vector3(view.CenterPoint.position.x + itemsInvoke / 2 - 5, gridPos.y, gridPos.z);
            targetGridPos = view.WeapponShowsGrip.transform.position.x;
        }
        else if (gridX <= view.CenterPoint.position.x + -(view.WeaponShows.Length - 1) * itemsInvoke - itemsInvoke / 2 + 5 && distance <= 0)
        {
            view.WeapponShowsGrip.transform.position = new Vector3(view.CenterPoint.position.x + -(view.WeaponShows.Length - 1) * itemsInvoke - itemsInvoke / 2 + 5, gridPos.y, gridPos.z);
            targetGridPos = view.WeapponShowsGrip.transform.position.x;
        }
        else
        {
            targetGridPos = view.WeapponShowsGrip.transform.position.x + distance;
        }
    }

    /// <summary>
    /// 选中项的动画不暂停，其余暂停
    /// </summary>
    private void StopWeaponAnimaPlus()
    {
        for (int i = 0; i < view.WeaponShows.Length; i++)
        {
            if (i == currIndex)
            {
                view.WeaponShows[i].SetAnimatorEnable(true);
            }
            else
            {
                view.WeaponShows[i].SetAnimatorEnable(false);
            }
        };
    }
    private void StopWeaponAnima()
    {
        foreach (var item in view.WeaponShows)
        {
            item.SkipToEnd();
        }
    }

    private void SetNullNameTrigger()
    {
        foreach (var item in view.WeaponShows)
        {
            item.SetNullNameTrigger();
        }
    }

    private void ReflashUI()
    {
        Vector3 gridPos = view.WeapponShowsGrip.transform.position;
        // The easing factor per frame is deltaTime times 10 for isForce, 3.25 for slow moves once
        // they are allowed, and 5 otherwise. At 60 fps these cover about 17%, 5% and 8% of the
        // remaining gap.
        if (isForce)
        {
            view.WeapponShowsGrip.transform.position = new Vector3(Mathf.Lerp(gridPos.x, targetGridPos, Time.deltaTime * moveLerpSpeed * 2), gridPos.y, gridPos.z);
            if (Mathf.Abs(view.WeapponShowsGrip.transform.position.x - targetGridPos) < 1)
            {
                isForce = false;
            }
        }
        else if (isSlowForce)
        {
            if (canLowForceMove)
            {
                view.WeapponShowsGrip.transform.position = new Vector3(Mathf.Lerp(gridPos.x, targetGridPos, Time.deltaTime * moveLerpSpeed * 0.65f), gridPos.y, gridPos.z);
                if (Mathf.Abs(view.WeapponShowsGrip.transform.position.x - targetGridPos) < 1)
                {
                    isSlowForce = false;
                    shopMenu.SlowMoveEnd();
                }
            }
        }
        else
        {
            view.WeapponShowsGrip.transform.position = new Vector3(Mathf.Lerp(gridPos.x, targetGridPos, Time.deltaTime * moveLerpSpeed), gridPos.y, gridPos.z);
        }

        // Within 5 units the strip counts as arrived, which enables the choose button and hides
        // every card's first flash.
        if (Mathf.Abs(view.WeapponShowsGrip.transform.position.x - targetGridPos) < 5)
        {
            isArrave = true;
            SetNullNameTrigger();
        }
        else
        {
            isArrave = false;
        }
        var curPos = view.WeapponShowsGrip.transform.position.x - view.CenterPoint.position.x;
        // Picks the card nearest to centre, rounding half up, then clamps it. With spacing 200, a
        // strip offset of -290 gives floor(390 / 200) = 1.
        currIndex = Mathf.FloorToInt((-curPos + itemsInvoke / 2) / itemsInvoke);
        if (currIndex <= 0)
        {
            currIndex = 0;
        }
        else if (currIndex >= view.WeaponShows.Length - 1)
        {
            currIndex = view.WeaponShows.Length - 1;
        }

        foreach (var item in view.WeaponShows)
        {
            item.ShowImages();
            var distance = Vector3.Distance(item.transform.position, view.CenterPoint.position);
            // Scale falls linearly with distance: startScale 1, spacing 200 and distance 100 give
            // 0.75.
            var toScale = distance * (minScale - startScale) / itemsInvoke + startScale;
            item.transform.localScale = new Vector3(toScale, toScale, toScale);

            float colorA;
            float colorR ;
            float colorBG;
            var typeBGA = item.ImageBGColorStartAlpha;
            // Within one spacing, alpha and grey fall from 1 to 0.6 and background alpha from its
            // start value to half. Beyond that, alpha falls from 0.6 to 0 at 1.5 spacings, grey
            // stays 0.5 and background alpha drops to 0. Example: 1.25 spacings gives alpha 0.3.
            if(distance>itemsInvoke)
            {
                colorA = (distance - itemsInvoke) * (-0.6f) / (itemsInvoke * 1.5f - itemsInvoke) + 0.6f;
                colorR = 0.5f;
                colorBG = (distance - itemsInvoke) * (-0.5f* typeBGA) / (itemsInvoke * 1.5f - itemsInvoke) + 0.5f * typeBGA;
            }
            else
            {
                colorA = distance * (0.6f - 1f) / itemsInvoke + 1f;
                colorR = distance * (0.6f - 1f) / itemsInvoke + 1f;
                colorBG = distance * (0.5f* typeBGA- typeBGA) / itemsInvoke + typeBGA;
            }

            // Cards for which CheckWeaponListByID is false never get brighter than a 0.5 grey.
            if (!UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID((int)item.Type) && colorR>0.5f)
            {
                colorR = 0.5f;
            }

            item.ImageColorAlpha = colorA;
            item.ImageColorR = colorR;
            item.ImageBGColorAlpha = colorBG;
        }
    }

    /// <summary>
    /// Jumps the strip to the card for type without changing targetGridPos. On a later frame with
    /// no touch and no forced move, Update resets the target from the new currIndex, so the strip
    /// stays there.
    /// </summary>
    public void DropTo(WeaponType type)
    {
        int i = 0;
        for (; i < view.WeaponShows.Length; i++)
        {
            if (view.WeaponShows[i].Type == type)
            {
                break;
            }
        }
        if (i >= view.WeaponShows.Length)
        {
            Debug.LogError("没有设置的武器类型");
        }
        currIndex = i;
        var gridTarget = view.CenterPoint.position.x - currIndex * itemsInvoke;
        view.WeapponShowsGrip.transform.position = new Vector3(gridTarget, view.WeapponShowsGrip.transform.position.y, view.WeapponShowsGrip.transform.position.z);
    }

    private void OnChooseButtonClick()
    {
        //是否选中
        var curPos = view.WeapponShowsGrip.transform.position.x - view.CenterPoint.position.x;
        // Acts only when the strip is within 5 units of a card slot. For example, an offset of
        // -403 with spacing 200 is 3 from -400, so card 2 is chosen.
        if (Mathf.Abs(curPos - Mathf.RoundToInt(curPos / itemsInvoke) * itemsInvoke) < 5)
        {
            currIndex = Mathf.FloorToInt((-curPos + itemsInvoke / 2) / itemsInvoke);
            if (currIndex <= 0)
            {
                currIndex = 0;
            }
            else if (currIndex >= view.WeaponShows.Length - 1)
            {
                currIndex = view.WeaponShows.Length - 1;
            }
            view.WeaponShows[currIndex].OnChooseButtonClick();
        }
    }

    public bool CheckChooseLeft()
    {
        int leftIndex = -1;
        WeaponType wt = (WeaponType)UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon;
        // Finds the highest index from the last card down to 1 whose CheckWeaponListByID is true.
        // Index 0 is never checked, so leftIndex stays -1 if only it qualifies. The result is
        // whether currIndex lies below leftIndex.
        for (int i = view.WeaponShows.Length-1; i > 0; i--)
        {
            int wsType = (int)view.WeaponShows[i].Type;
            if (UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(wsType))
            {
                leftIndex = i;
                break;
            }
        }
        if (currIndex < leftIndex)
        {
            return true;
        }
        return false;
    }
}
