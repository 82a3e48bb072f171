/// <summary>
/// 角色 属性
/// </summary>
namespace Valmevia
{
    /// <summary>
    /// 增量属性
    /// 数值 和 倍率 可能为负 为正 x倍
    /// </summary>
    public struct Attribute
    {
        /// <summary>
        /// 每秒攻击次数
        /// </summary>
        public int AtkSpeed;        //攻击速度
        /// <summary>
        /// 攻击间隔(毫秒)
        /// </summary>
        public int Interval;        //间隔

        /// <summary>
        /// 血量
        /// </summary>
        public int Hp;              //血
        /// <summary>
        /// 蓝量
        /// </summary>
        public int Mp;              //蓝

        /// <summary>
        /// 基础攻击
        /// </summary>
        public int Atk;             //攻击力
        /// <summary>
        /// 攻击力随机下限
        /// </summary>
        public int LowerLimitAtk;   //攻击力下限
        /// <summary>
        /// 攻击力随机上限
        /// </summary>
        public int UpperLimitAtk;   //攻击力上限

        /// <summary>
        /// 基础防御
        /// </summary>
        public int Def;             //防御
        /// <summary>
        /// 弱点
        /// </summary>
        public int Weakness;        //弱点
        /// <summary>
        /// 金系攻击
        /// </summary>
        public int GoldAtk;         //金系攻击
        /// <summary>
        /// 木系攻击
        /// </summary>
        public int WoodAtk;         //木系攻击
        /// <summary>
        /// 土系攻击
        /// </summary>
        public int SoilAtk;         //土系攻击
        /// <summary>
        /// 水系攻击
        /// </summary>
        public int WaterAtk;        //水系攻击
        /// <summary>
        /// 火系攻击
        /// </summary>
        public int FireAtk;         //火系攻击
        /// <summary>
        /// 金系防御
        /// </summary>
        public int GoldDef;         //金系防御
        /// <summary>
        /// 木系防御
        /// </summary>
        public int WoodDef;         //木系防御
        /// <summary>
        /// 土系防御
        /// </summary>
        public int SoilDef;         //土系防御
        /// <summary>
        /// 水系防御
        /// </summary>
        public int WaterDef;        //水系防御
        /// <summary>
        /// 火系防御
        /// </summary>
        public int FireDef;         //火系防御

        /// <summary>
        /// 血上限 x倍
        /// </summary>
        public int HpRate;
        /// <summary>
        /// 蓝上限 x倍
        /// </summary>
        public int MpRate;

        /// <summary>
        /// 基础攻击 x倍
        /// </summary>
        public int AtkRate;
        /// <summary>
        /// 基础防御 x倍
        /// </summary>
        public int DefRate;

        /// <summary>
        /// 弱点 x倍
        /// </summary>
        public int WeaknessRate;

        /// <summary>
        /// 金系攻击 x倍
        /// </summary>
        public int GoldAtkRate;
        /// <summary>
        /// 木系攻击 x倍
        /// </summary>
        public int WoodAtkRate;
        /// <summary>
        /// 土系攻击 x倍
        /// </summary>
        public int SoilAtkRate;
        /// <summary>
        /// 水系攻击 x倍
        /// </summary>
        public int WaterAtkRate;
        /// <summary>
        /// 火系攻击 x倍
        /// </summary>
        public int FireAtkRate;

        /// <summary>
        /// 金系防御 x倍
        /// </summary>
        public int GoldDefRate;
        /// <summary>
        /// 木系防御 x倍
        /// </summary>
        public int WoodDefRate;
        /// <summary>
        /// 土系防御 x倍
        /// </summary>
        public int SoilDefRate;
        /// <summary>
        /// 水系防御 x倍
        /// </summary>
        public int WaterDefRate;
        /// <summary>
        /// 火系防御 x倍
        /// </summary>
        public int FireDefRate;

        /// <summary>
        /// 减伤比例
        /// </summary>
        public int DamageReductionRate;

        /// <summary>
        /// 暴击几率
        /// </summary>
        public int CriticalRate;

        /// <summary>
        /// 闪避几率
        /// </summary>
        public int DodgeRate;
        /// <summary>
        /// 幸运值
        /// </summary>
        public int Lucky;
        /// <summary>
        /// 金币掉落附加
        /// </summary>
        public int ExtraGold;
        /// <summary>
        /// 经验值掉落附加
        /// </summary>
        public int ExtraExp;
        /// <summary>
        /// 穿透值
        /// </summary>
        public int Penetrate;

        /// <summary>
        /// 每秒生命恢复值
        /// </summary>
        public int HpGrowth;

        /// <summary>
        /// 每秒魔法恢复值
        /// </summary>
        public int MpGrowth;

        /// <summary>
        /// 是否boss(非boss 0; boss1)
        /// </summary>
        public int IfBoss;

        /// <summary>
        /// 物理伤害加成*N
        /// </summary>
        public int PhyHurtRate;
        /// <summary>
        /// 属性伤害加成*N
        /// </summary>
        public int AttriHurtRate;
        /// <summary>
        /// 弱属性伤害加成*N
        /// </summary>
        public int WeekAttriHurtRate;        
    }

}
