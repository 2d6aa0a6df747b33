/*
 * Shows one skill's archived level. It uses the read-only table to detect max level and lights one
 * level pip per level.
 */
using UnityEngine;

public class WidgetSkillItem : WidgetBase 
{
    public UISprite iconSprite;
    public UILabel levelLabel;
    public GameObject goLevelRoot;

    public string skillID = SkillData.SKILL_Bullet_Storm;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
    }

    public void Refresh()
    {
        ArchiveSkillData currSkillData = GlobalDataBase.Instance.QuerySkillDataInArchive(skillID);
        SkillData currROSkillData = GlobalDataBase.Instance.QuerySkillDataInRO(currSkillData.ID, currSkillData.Level);
        // A missing entry for the next level marks the skill as maxed.
        SkillData nextROSkillData = GlobalDataBase.Instance.QuerySkillDataInRO(currSkillData.ID, currSkillData.Level + 1);
        if (levelLabel != null)
        {
            // 满级时显示Max
            if (nextROSkillData == null)
            {
                levelLabel.text = "Lv.MAX";
            }
            else
            {
                levelLabel.text = "Lv." + currSkillData.Level;
            }
        }
        if (goLevelRoot != null)
        {
            int currLv = currSkillData.Level;
            // Pips light in child order: level 2 with five sprites shows the first two and hides
            // the rest. Level 0 or below hides all of them. Inactive children are included so
            // hidden pips can be shown again.
            UISprite[] sprites = goLevelRoot.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite sprite in sprites)
            {
                if (currLv > 0)
                {
                    sprite.gameObject.SetActive(true);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                }
                currLv--;
            }
        }
    }
}
