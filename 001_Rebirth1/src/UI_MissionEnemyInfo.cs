/*
 * Lists a mission's bosses and then its enemies in one scroll view, fetching each list in turn.
 * onEnter asks for the boss list, and the boss callback fills the boss grid before asking for the
 * enemy list. The enemy callback fills that grid, fades the screen in and flags LateUpdate to move
 * the enemy grid below the boss rows.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
using System.Collections.Generic;
using UnityEngine;

public class UI_MissionEnemyInfo : MenuContents, IGetMissionBossListListener, IGetMissionEnemyListListener
{
    [SerializeField] private GameObject scrollView;
    [SerializeField] private GameObject bossGrid;
    [SerializeField] private GameObject enemyGrid;

    /// <summary>
    /// Stored even when a reply arrives while the panel is inactive; LateUpdate reads
    /// BossList.Count.
    /// </summary>
    private List<Boss> BossList { get; set; }
    private List<Enemy> EnemyList { get; set; }
    private bool IsResetEnemyList { get; set; }

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler(onClick_Back));

        NGUIUtils.resetScroll(scrollView);

        RequestHelper.getMissionBossList(this, UniqueComponent<gv>.Instance.MissionData.Id);
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        destroyAllChilds(bossGrid);
        destroyAllChilds(enemyGrid);
        // Both grids are zeroed because LateUpdate moves enemyGrid relative to its current
        // position; without this the offset would grow on every visit.
        bossGrid.transform.localPosition = Vector3.zero;
        enemyGrid.transform.localPosition = Vector3.zero;

        NGUIUtils.resetScroll(scrollView);
        base.onLeave(handler);
    }

    void LateUpdate()
    {
        if (IsResetEnemyList)
        {
            // Shifts the grid by one boss cell per boss: 3 bosses with a cellHeight of 120 move it
            // down 360.
            enemyGrid.transform.localPosition += Vector3.down * (BossList.Count * bossGrid.GetComponent<UIGrid>().cellHeight);
            IsResetEnemyList = false;
        }
    }
    #region IGetMissionBossListListener 実装
    public void onGetMissionBossList(List<Boss> list)
    {
        BossList = list;
        // A reply that arrives after the panel was left builds nothing, and for bosses it also
        // does not send the enemy request.
        if (!gameObject.activeSelf)
        {
            return;
        }

        destroyAllChilds(bossGrid);

        foreach (Boss data in list)
        {
            UI_BossEnemyInfoItem.create(bossGrid, data);
        }

        NGUIUtils.reposition(bossGrid);

        RequestHelper.getMissionEnemyList(this, UniqueComponent<gv>.Instance.MissionData.Id);
    }
    #endregion

    #region IGetMissionEnemyListListener 実装
    public void onGetMissionEnemyList(List<Enemy> list)
    {
        EnemyList = list;
        if (!gameObject.activeSelf)
        {
            return;
        }

        destroyAllChilds(enemyGrid);

        foreach (Enemy data in list)
        {
            UI_EnemyInfoItem.create(enemyGrid, data);
        }

        NGUIUtils.reposition(enemyGrid);
        NGUIUtils.resetScroll(scrollView);

        IsResetEnemyList = true;
        startFadeIn();
    }
    #endregion

    public void onClick_Back()
    {
        UniqueComponent<MenuController>.Instance.back();
    }
}
