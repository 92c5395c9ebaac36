/*
 * Previews character models one at a time. Start collects every Resources asset whose name
 * contains YZ_ZD, binds the panel's buttons and shows the first model. The buttons either drive
 * the current model's AC animation states or step through the list. Each step replaces the shown
 * model with a new one that carries a ModelCheck for drag rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelCheckScene : GameUIBase
{
    public GameObject parent;
    public GameObject panel;

    private List<string> modelNames = new List<string>();

    private GameObject previous;//上一个模型。用于换模型时销毁
    private AC ac;
    private int pointer;
	// Use this for initialization
	void Start () {
        names();
        bindButtons(panel.transform);
        createNext(0);
	}
	
	// Update is called once per frame
	void Update () {
        if (ac == null)
        {
            return;
        }
        // While the current animation reports "idle", the idle transition is requested again on
        // every frame.
        string animName = ac.AnimationName();
        if (animName == "idle")
        {
            ac.transitToIdleAnimation();
        }
	}
    protected override void buttonClick(GameObject button)
    {
        base.buttonClick(button);
        switch(button.name)
        {
            case "btnAttack":
                ac.transitToSkillAnimation(null);
                break; 
            case "btnMove":
                ac.transitToMoveAnimation();
                break;
            case "btnBeaten":
                ac.transitToBeAttackedAnimation();
                break;
            case "btnWin":
                ac.transitToWinAnimation();
                break;
            case "btnPrevious":
                createNext(-1);
                break;
            case "btnNext":
                createNext();
                break;
        }
    }
    /// <summary>
    /// 创建一个不同的模型代替原有的模型
    /// </summary>
    /// <param name="dis">默认大1，-1代表上一个模型</param>
    private void createNext(int dis = 1)
    {
        // The pointer wraps both ways: stepping back from 0 lands on the last model, and stepping
        // past the end lands on 0. With no models at all, modelNames[0] throws.
        pointer += dis;
        if (pointer < 0)
        {
            pointer = modelNames.Count - 1;
        }
        if (pointer >= modelNames.Count)
        {
                pointer = 0;
        }
        GameObject monster = ResourceCenter.createUI(modelNames[pointer], parent.gameObject);
        // The new model is created first, and only then is the previous one destroyed and replaced
        // in previous.
        NGUITools.Destroy(previous);
        this.safeGetCompontent<ModelCheck>(monster.transform);
        previous = monster;
        ac = new AC(monster.transform);
        ac.transitToIdleAnimation();
    }
    private void names()
    {
        //取出模型名
        Object[] objs = Resources.LoadAll("");
        foreach (Object o in objs)
        {
            if(o.name.Contains("YZ_ZD"))
            {
                modelNames.Add(o.name);
            }
        }
    }
}
