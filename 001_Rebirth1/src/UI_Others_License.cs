/*
 * Fills a fixed list of labels with numbered license texts and stacks them top to bottom in a
 * scroll view.
 */
using System.Collections.Generic;
using UnityLibs;
using UnityEngine;

public class UI_Others_License : MenuContents
{
    [SerializeField]
    private GameObject parent;
    [SerializeField]
    private List<UILabel> licenseLabel;


    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        Vector3 pos = (Vector3.zero);
        float h = 0;

        string key = "Label_Menu_Others_License_License_Message_Android_";

        for (int cnt = 0; cnt < this.licenseLabel.Count; cnt++)
        {
            // Each label is placed at the previous label's y minus that label's height: label 0 at
            // 0 with height 120, label 1 at -120 with height 80, label 2 at -200. Text keys end in
            // the label's index, from 0 to Count-1.
            this.licenseLabel[cnt].transform.localPosition = (new Vector3(0, pos.y - h, 0));
            this.licenseLabel[cnt].text = Localization.Get(key + cnt.ToString());
            this.licenseLabel[cnt].MakePixelPerfect();
            // The height for the next label is read after the text is set and MakePixelPerfect has
            // run.
            h = this.licenseLabel[cnt].localSize.y;
            pos = this.licenseLabel[cnt].transform.localPosition;
        }


        NGUIUtils.resetScroll(this.parent);

        this.startFadeIn();
    }

    public void onClick_Back()
    {
        UniqueComponent<MenuController>.Instance.back();
    }

}
