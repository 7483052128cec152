/*
 * Holds store data for skill cards, with name, description and price tables sharing one card id
 * from 0 to 9, and fills four display slots with card textures. InitCard rerolls all four slots
 * with random ids; UpdateCard puts a given card into the first slot that was emptied.
 */
using UnityEngine;
using BriveLix;

public class WarsongStoreManager : MonoBehaviour
{
    public static WarsongStoreManager Instance;

    //角色卡牌的材质
    public Texture2D[] cardSkillTexs;
    //兑换位置的卡牌
    public GameObject[] cards;
    //出售商品的位置
    public int cardPosCount = 0;

    //出售商品的价格
    public int[] cardPrices = { 10, 10, 10, 10, 10, 10, 10, 10, 10 , 10 };

    /// <summary>
    /// Hidden in the Inspector; indexed by the same card id as cardSkillInfos and cardPrices.
    /// </summary>
    [HideInInspector]
    public string[] cardSkillNames = { "初级变形术", "致命反击", "空间扰乱器","稻草人",
                                       "不死者庆典", "绝对攻击" ,"绝对防御", "预言家的祝福", "矮人锻造师", "裁决之剑"};

    //角色技能详情
    public string[] cardSkillInfos = {
                                        "把任意敌人变成羊，生命值变成1。（BOSS无效）",
                                        "增加一个反伤护盾。",
                                        "出现的全部敌人互换位置。",
                                        "把任意敌人变成稻草人，攻击力为0，持续3个回合。（BOSS无效）",
                                        "造成多少伤害，回复同等生命值。",
                                        "把全部的盾变成同等级的剑。",
                                        "把全部的剑变成同等级的盾。",
                                        "重新获得抽3张卡的机会。",
                                        "把任意道具等级提升为最高级",
                                        "当敌人血量少于一半时，使用此卡可秒杀!（BOSS无效）",
                                    };

    //NPC技能详情
    public string[] npcSkillInfos = { 
                                        "封锁缠绕","吸血附加", "力量强化","精准射击","幽灵召唤",
                                        "撕咬流血","双倍伤害", "护盾反伤","持续感染","金币盗窃"
                                      };

    //NPC技能描述
    public string[] npcSkillDes = {
                                        "随机封锁3个道具" , "吸取血液提高HP", "攻击力提升（大）", "攻击力提升（小）", "幽灵挡住一排道具",
                                        "每回合hp-15", "攻击力X2", "回弹所有伤害", "中毒持续hp-20","盗走金币-20"
                                    };

    void Awake()
    {
        // Set in Awake so other scripts' Start can find the store.
        Instance = this;
    }

    //随机刷新卡牌
    public void UpdateCard(int id)
    {
        // A disabled texture marks an empty slot; the first empty one among the four gets the
        // card's texture. If none is empty, nothing changes.
        for (int i = 0; i < 4; i++)
        {
            if (!cards[i].GetComponent<UITexture>().enabled)
            {
                cards[i].GetComponent<UITexture>().enabled = true;
                cards[i].GetComponent<UITexture>().mainTexture = cardSkillTexs[id];
                return;
            }
        }
    }

    //卡牌随机刷新，兑换商场功能
    public void InitCard()
    {
        for (int i = 0; i < 4; i++)
        {
            cards[i].GetComponent<UITexture>().enabled = true;
        }
        // Four values from UtilTools between 0 and 9 serve directly as indexes into cardSkillTexs,
        // one per slot.
        var indexs = UtilTools.GetRandomIntList(0,9,4);
        for (int i = 0; i < 4; i++)
        {
            cards[i].GetComponent<UITexture>().mainTexture = cardSkillTexs[indexs[i]];
        }
    }
}
