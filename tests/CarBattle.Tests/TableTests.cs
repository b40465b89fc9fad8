using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TableTests
{
    public TableTests()
    {
        // booting runs GameLocalData.s_InitTbls
        GameSession.Boot();
    }

    [Theory]
    [InlineData(-1, 0)]
    [InlineData(9, 1)]
    [InlineData(10, 2)]
    [InlineData(100000, 7)]
    public void LevelIsTheHighestWhoseGoldIsReached(int coin, int level)
    {
        levelDB db = GameLocalData.GetLvdbByCoin(coin);
        Assert.Equal(level, db == null ? 0 : db.level);
    }

    [Theory]
    [InlineData(-1, 0)]
    [InlineData(34, 3)]
    [InlineData(35, 4)]
    [InlineData(5000, 9)]
    public void PhaseIsTheHighestWhoseStarsAreReached(int exp, int id)
    {
        phaseDB db = GameLocalData.GetphaseDBByExp(exp);
        Assert.Equal(id, db == null ? 0 : db.id);
    }

    [Fact]
    public void EachConstantIsReadOnlyAsItsOwnType()
    {
        // the ones the scripts read with GetConstantValueF; all others they read with GetConstantValueI
        List<Constant> floats = new List<Constant>
        {
            Constant.MpAddSpeed, Constant.MpspeedAdd, Constant.MpspeedTime, Constant.GameTime,
            Constant.MapScaleDownStartTime, Constant.MapScaleDownTime, Constant.RefeshCoinTime,
        };
        foreach (Constant co in Enum.GetValues(typeof(Constant)))
        {
            bool isFloat = floats.Contains(co);
            Assert.True(isFloat == (GameLocalData.GetConstantValueF(co) != 0), co + " read with F");
            Assert.True(isFloat == (GameLocalData.GetConstantValueI(co) == 0), co + " read with I");
        }
        Assert.Equal(9, GameLocalData.GetConstantValueI(Constant.InitAI));
        Assert.Equal(0.25f, GameLocalData.GetConstantValueF(Constant.MpspeedTime));

        // on a phone whose locale writes decimals with a comma
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(0.25f, GameLocalData.GetConstantValueF(Constant.MpspeedTime));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EveryTrackedEventHasABuryRow()
    {
        List<int> ids = new List<int> { 6, 7, 8 };
        foreach (FieldInfo field in typeof(EFacebookEventType).GetFields())
        {
            ids.Add((int)field.GetValue(null));
        }
        Assert.All(ids, id => Assert.NotNull(GameLocalData.GetburyDBbyID(id)));
    }

    [Fact]
    public void EveryWordsPathIsATextInItsView()
    {
        List<string> errors = new List<string>();
        Application.LogCallback collect = (text, stack, type) => errors.Add(text);
        Application.logMessageReceived += collect;
        try
        {
            foreach (EUIid id in Enum.GetValues(typeof(EUIid)))
            {
                GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/" + id));
                try
                {
                    UITools.SetUIText(view.transform, id);
                }
                catch (NullReferenceException)
                {
                    // it logs the missing path, then uses it
                }
                UnityEngine.Object.Destroy(view);
            }
        }
        finally
        {
            Application.logMessageReceived -= collect;
        }
        Assert.Empty(errors.FindAll(e => e.Contains("path is nul")));
    }
}
