/*
 * Compares the server's daily and guerrilla chapter list with the chapters stored on the shared gv
 * instance, and shows a notification dialog when either one has changed. checkChange clears the
 * pending flags, stores the callback and sends the request. The listener method hands the reply to
 * checkList, which records the newest in-session chapter of each kind in gv and then either opens
 * the dialog or runs the callback straight away. open shows one pending notice at a time and the
 * OK button moves on to the next one or closes. The mission button closes the dialog and passes
 * the shown chapter on to the mission menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

// ***************************************************************************
// 特別ミッション通知
// ***************************************************************************
public class SpecialMissionNotification : UniqueComponent<SpecialMissionNotification>, IGetDailyMissionChapterListListener
{
    public delegate void CompleteCallback();

    [SerializeField]
    GameObject      panel;
    /// <summary>
    /// Parent of the chapter banner. open and close both empty it, so no banner from an earlier
    /// notice stays under it.
    /// </summary>
    [SerializeField]
    GameObject      bunnerParent;
    [SerializeField]
    UILabel         message1;
    [SerializeField]
    UILabel         message2;
    [SerializeField]
    UILabel         missionButtonLabel;

    // ***************************************************************************
    // プロパティ
    // ***************************************************************************
    DailyMissionChapter BeforeDailyChapter
    {
        // The daily chapter gv held before the latest check replaced it; setDailyData names it as
        // the chapter being replaced. When gv held no daily chapter it keeps whatever value it
        // already had.
        set;
        get;
    }
    /// <summary>
    /// Pending daily notice: set by checkList, cleared by open once shown, and reset together with
    /// the guerrilla flag by checkChange.
    /// </summary>
    private bool IsShowDailyNotification
    {
        set;
        get;
    }
    private bool IsShowGuerrillaNotification
    {
        set;
        get;
    }
    /// <summary>
    /// Chapter currently on screen; onClick_Mission copies it into gv as the selected chapter.
    /// </summary>
    private DailyMissionChapter SelectChapter
    {
        set;
        get;
    }
    /// <summary>
    /// True between open and close; if Start runs while it is false, the component deactivates
    /// itself.
    /// </summary>
    private bool IsOpen
    {
        set;
        get;
    }
    /// <summary>
    /// Stored by checkChange. close runs it, and checkList runs it directly when there is nothing
    /// to show.
    /// </summary>
    private CompleteCallback Callback
    {
        set;
        get;
    }

    // ***************************************************************************
    // 開始処理
    // ***************************************************************************
    private void Start()
    {
        if( !IsOpen )
        {
            deactivate();
            return;
        }
    }

    // ***************************************************************************
    // ミッション情報のデータ
    // ***************************************************************************
    public void checkChange( CompleteCallback callback = null )
    {
        // Both flags are cleared before the request, so checkList judges only the new list and not
        // a notice left over from before.
        IsShowDailyNotification = false;
        IsShowGuerrillaNotification = false;

        this.Callback = callback;

        // 日替わり、ゲリラ情報の要求
        RequestHelper.getDailyMissionChapterList( this );
    }

    // ***************************************************************************
    // 日替わり、ゲリラ情報の取得
    // @param list : 日替わり、ゲリラ情報
    // ***************************************************************************
    public void onGetDailyMissionChapterList( List<DailyMissionChapter> list )
    {
        // list.Count is read here before any check, so a null list throws at this point.
        Logger.info( "=== onGetDailyMissionChapterList === list.Count=" + list.Count );

        checkList( list );
    }

    // ***************************************************************************
    // 日替わり、ゲリラ情報のチェック
    // @param list : 日替わり、ゲリラ情報
    // ***************************************************************************
    private void checkList( List<DailyMissionChapter> list )
    {
        // 開催開始時刻の新しい順にする
        list.Sort( ( DailyMissionChapter lhs, DailyMissionChapter rhs ) =>
        {
            // The operands are swapped so the newest start time comes first. With start times 100
            // and 200, comparing (100, 200) gives 200.CompareTo(100) > 0, so 200 sorts first. The
            // caller's list is reordered in place.
            return rhs.StartTime.CompareTo( lhs.StartTime );
        } );

        // Only the first in-session chapter of each kind, which is the newest by start time, is
        // compared; later ones of the same kind are skipped.
        bool checkedGuerrilla = false;
        bool checkedDailyMission = false;

        foreach( DailyMissionChapter data in list )
        {
            if( data.isInSession() )
            {
                if( data.IsGuerrilla )
                {
                    if( checkedGuerrilla )
                    {
                        continue;
                    }
                    checkedGuerrilla = true;

                    if( !IsShowGuerrillaNotification )
                    {
                        // A notice needs IsFirstCheckSpecialMission to be true. If gv holds a
                        // chapter, the notice is also raised only when the chapter id differs; the
                        // same id means no notice.
                        if( UniqueComponent<gv>.Instance.CurrentGuerrillaChapter == null )
                        {
                            if( UniqueComponent<gv>.Instance.IsFirstCheckSpecialMission )
                            {
                                IsShowGuerrillaNotification = true;
                            }
                        }
                        else if( UniqueComponent<gv>.Instance.IsFirstCheckSpecialMission &&
                                 UniqueComponent<gv>.Instance.CurrentGuerrillaChapter.ChapterId != data.ChapterId )
                        {
                            IsShowGuerrillaNotification = true;
                        }

                        // gv's current guerrilla chapter is replaced with the session chapter
                        // whether or not a notice was raised.
                        UniqueComponent<gv>.Instance.CurrentGuerrillaChapter = data;
                    }
                }
                else
                {
                    if( checkedDailyMission )
                    {
                        continue;
                    }
                    checkedDailyMission = true;

                    if( !IsShowDailyNotification )
                    {
                        // The old daily chapter must be saved before gv's value is overwritten
                        // below, or setDailyData could not name it.
                        if( UniqueComponent<gv>.Instance.CurrentDailyChapter != null )
                        {
                            // 前回開催データ
                            BeforeDailyChapter = UniqueComponent<gv>.Instance.CurrentDailyChapter;
                        }

                        if( UniqueComponent<gv>.Instance.CurrentDailyChapter == null )
                        {
                            if( UniqueComponent<gv>.Instance.IsFirstCheckSpecialMission )
                            {
                                IsShowDailyNotification = true;
                            }
                        }
                        else if( UniqueComponent<gv>.Instance.IsFirstCheckSpecialMission &&
                                 UniqueComponent<gv>.Instance.CurrentDailyChapter.ChapterId != data.ChapterId )
                        {
                            IsShowDailyNotification = true;
                        }

                        UniqueComponent<gv>.Instance.CurrentDailyChapter = data;
                    }
                }

                // Once both kinds have raised a notice, nothing left in the list can change the
                // result.
                if( IsShowDailyNotification &&
                    IsShowGuerrillaNotification )
                {
                    break;
                }
            }
        }

        // Either notice opens the dialog, and its close runs Callback later; otherwise Callback
        // runs here, so the caller is called back in both cases.
        if( IsShowDailyNotification ||
            IsShowGuerrillaNotification )
        {
            open();
        }
        else
        {
            if( Callback != null )
            {
                Callback();
            }
        }

        // This is set only after the comparison. A check that starts with the flag false therefore
        // records chapters without raising any notice.
        UniqueComponent<gv>.Instance.IsFirstCheckSpecialMission = true;
    }

    // ***************************************************************************
    // ダイアログを開く
    // ***************************************************************************
    public void open()
    {
        // Guerrilla is shown before daily, and each flag is cleared once shown so OK can reopen
        // for the other. Example with both flags set: guerrilla page, OK shows the daily page, OK
        // closes.
        IsOpen = true;
        activate();
        panel.SetActive( true );
        destroyAllChilds( bunnerParent );

        // ゲリラ
        if( IsShowGuerrillaNotification )
        {
            setGuerrillaData( UniqueComponent<gv>.Instance.CurrentGuerrillaChapter );
            IsShowGuerrillaNotification = false;
        }
        // 日替り
        else if( IsShowDailyNotification )
        {
            setDailyData( UniqueComponent<gv>.Instance.CurrentDailyChapter, BeforeDailyChapter );
            IsShowDailyNotification = false;
        }
        else
        {
            // Nothing is pending, so the dialog closes at once; close still runs Callback.
            close();
        }
    }

    // ***************************************************************************
    // ゲリラ情報の設定
    // @param chapter : MissionChapterのデータが入る
    // ***************************************************************************
    private void setGuerrillaData( DailyMissionChapter chapter )
    {
        SelectChapter = chapter;

        // バナー
        UI_EventItem.create( gameObject, bunnerParent, chapter, true );
        // メッセージSET
        message1.text = Localization.Get( "Message_SpecialMissionNotification_Guerrilla" );
        // タイトルSET
        message2.text = string.Format( Localization.Get( "Label_SpecialMissionNotification_Guerrilla" ), Localization.Get( chapter.Name ) );
        // ミッション遷移ボタン
        missionButtonLabel.text = Localization.Get( "Label_SpecialMissionNotification_MissionButtonGuerrilla" );
    }

    // ***************************************************************************
    // 日替わり情報の設定
    // @param chapter : MissionChapterのデータが入る
    // ***************************************************************************
    private void setDailyData( DailyMissionChapter chapter, DailyMissionChapter beforeChapter )
    {
        SelectChapter = chapter;

        // バナー
        UI_EventItem.create( gameObject, bunnerParent, chapter, true );
        // メッセージSET
        message1.text = Localization.Get( "Message_SpecialMissionNotification_Daily" );
        // タイトルSET
        // With no previous daily chapter stored, the current chapter name stands in for the old one.
        message2.text = string.Format( Localization.Get( "Label_SpecialMissionNotification_Daily" ), Localization.Get( beforeChapter != null ? beforeChapter.Name : chapter.Name ), Localization.Get( chapter.Name ) );
        // ミッション遷移ボタン
        missionButtonLabel.text = Localization.Get( "Label_SpecialMissionNotification_MissionButtonDaily" );
    }

    // ***************************************************************************
    // ダイアログを閉じる
    // ***************************************************************************
    public void close()
    {
        // Callback is kept after it runs, so each later close runs it again until checkChange
        // stores a new one.
        IsOpen = false;
        panel.SetActive( false );
        destroyAllChilds( bunnerParent );
        deactivate();

        // 閉じた後の処理呼び出し
        if( Callback != null )
        {
            Callback();
        }
    }

    // ***************************************************************************
    // OKボタン
    // ***************************************************************************
    public void onClick_Ok()
    {
        Logger.info( "Click => Ok" );

        // ゲリラ、日替わりのダイアログ表示
        if( IsShowDailyNotification ||
            IsShowGuerrillaNotification )
        {
            // If a notice is still pending, the dialog reopens with it; otherwise it closes.
            open();
        }
        else
        {
            close();
        }
    }

    // ***************************************************************************
    // 遷移ボタン
    // ***************************************************************************
    public void onClick_Mission()
    {
        Logger.info( "Click => Mission" );

        // 閉じる
        close();

        // メニューの初期化
        UniqueComponent<GlobalMenuController>.Instance.resetStatus();
        // ゲリラ選択データ
        UniqueComponent<gv>.Instance.SelectMissionCategory = GameEnum.MissionCategory.Event;
        // Sets SelectChapter, the chapter last shown by open, as gv's selected chapter; it is also
        // passed on below when the mission menu is already current.
        UniqueComponent<gv>.Instance.SelectDailyMissionChapterData = SelectChapter;

        // ミッションメニュー表示
        if( UniqueComponent<MenuController>.Instance.CurrentMenuName != "Menu_Mission" )
        {
            // When the mission menu is already current, the chapter goes to it through
            // onClick_ChapterItem instead of selecting the menu again.
            UniqueComponent<MenuController>.Instance.select( "Menu_Mission", true );
        }
        else
        {
            UniqueComponent<MenuController>.Instance.sendMessageCurrentMenu( "onClick_ChapterItem", UniqueComponent<gv>.Instance.SelectDailyMissionChapterData );
        }
    }
}
