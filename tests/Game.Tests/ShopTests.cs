using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    public ShopTests()
    {
        Host.Reset();
        Host.RegisterScene("market-c#", Build);
    }

    // The shop seen by a camera at z -10: the texts, _buyButton, the box icon, and the holder whose icon i
    // (local z -1.25 - 3i) is centred at z -0.25 when the holder stands at z 1 + 3i.
    static void Build()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject Make(string n, Transform p = null)
        {
            GameObject g = new GameObject(n);
            g.transform.parent = p;
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            g.AddComponent<TextMesh>();
            return g;
        }
        GameObject shop = Make("marketManager");
        shop.AddComponent<AudioSource>();
        marketManager m = shop.AddComponent<marketManager>();
        m.buySfx = new AudioClip("buy", 0.5f);
        m.moneyText = Make("moneyText");
        m.nameText = Make("nameText");
        m.priceText = Make("priceText");
        m.levelReqText = Make("levelReqText");
        m.descText = Make("descText");
        m.tickIcon = Make("tickIcon");
        m.buyButton = Make("_buyButton");
        m.buyButton.transform.position = new Vector3(5, -3, 0);
        m.buyButton.AddComponent<BoxCollider>();
        m.buyButtonMaterials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
        Make("buyBoxIcon").AddComponent<buyBoxIcon>().bonusTextures = Enumerable.Range(0, 18).Select(i => new Texture2D(64, 64)).ToArray();

        GameObject holder = new GameObject("MarketHolder");
        holder.AddComponent<MarketHolderMover>();
        for (int i = 0; i < 18; i++)
        {
            GameObject icon = Make("icon" + i, holder.transform);
            icon.transform.localPosition = new Vector3(0, 0, -1.25f - 3 * i);
            icon.AddComponent<bonusIconLarger>().bonusID = i;
        }
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

    // The first visit shows the saved money and level; the list opens on item 1; a drag at the right edge snaps it to item 0; two up arrows centre
    // item 2 and show it; _buyButton buys it and it shows as owned.
    [Fact]
    public void ShopScrollsShowsAndBuys()
    {
        PlayerPrefs.SetInt("userMoney", 1000);
        PlayerPrefs.SetInt("rankIndex", 1);
        Host.LoadScene("market-c#");
        Host.Run(0.1f);
        Assert.Equal("Available Money: $1000\nPlayer Level: 1", Text("moneyText"));
        Assert.Equal("Spy V.2", Text("nameText"));
        Host.SetTouches(new Touch { position = new Vector2(1200, 300), deltaPosition = new Vector2(0, -15), phase = TouchPhase.Moved });
        Host.Step();
        Host.Run(1);
        Assert.Equal(1, GameObject.Find("MarketHolder").transform.localPosition.z);
        Assert.Equal("Spy V.1", Text("nameText"));

        Host.PressKey(KeyCode.UpArrow);
        Host.PressKey(KeyCode.UpArrow);
        Host.Run(0.1f);
        Assert.Equal("Fortification V.1", Text("nameText"));
        Assert.Equal("Upgrades a base fortification level 1 to level 2", Text("descText"));
        Assert.Equal("Price 600$", Text("priceText"));
        Assert.Equal("Required level 1", Text("levelReqText"));
        buyBoxIcon box = GameObject.Find("buyBoxIcon").GetComponent<buyBoxIcon>();
        Assert.Same(box.bonusTextures[2], box.GetComponent<Renderer>().material.mainTexture);

        Host.Tap("_buyButton");
        Host.Step();
        Assert.Equal(400, PlayerPrefs.GetInt("userMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("bonus_2_is_purchased"));
        Assert.Equal("Available Money: $400\nPlayer Level: 1", Text("moneyText"));
        marketManager m = GameObject.Find("marketManager").GetComponent<marketManager>();
        Assert.Same(m.buyButtonMaterials[2], m.buyButton.GetComponent<Renderer>().sharedMaterial);
        Assert.Equal(1, m.tickIcon.GetComponent<Renderer>().material.color.a);

        // At the far end a drag's snap aims past 52 and the clamp holds the list at 52: it settles there and drags again.
        Transform holder = GameObject.Find("MarketHolder").transform;
        for (int i = 0; i < 14; i++) Host.PressKey(KeyCode.UpArrow);
        foreach (float drag in new[] { 24f, -15f })
        {
            Host.SetTouches(new Touch { position = new Vector2(1200, 300), deltaPosition = new Vector2(0, drag), phase = TouchPhase.Moved });
            Host.Step();
            Host.Run(1);
            Assert.Equal(drag > 0 ? 52 : 49, holder.localPosition.z);
        }
    }

    // The buy is refused below the level (money exactly the price), allowed at the level with exactly the
    // price, then refused for money; a refused tap charges nothing.
    [Fact]
    public void BuyRefusedWithoutMoneyOrLevel()
    {
        PlayerPrefs.SetInt("userMoney", 2800);
        PlayerPrefs.SetInt("rankIndex", 2);
        Host.LoadScene("market-c#");
        Host.Run(0.1f);
        Host.Tap("_buyButton");
        Assert.Equal(2800, PlayerPrefs.GetInt("userMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("bonus_1_is_purchased"));
        Assert.Equal(Color.red, GameObject.Find("levelReqText").GetComponent<Renderer>().material.color);
        Assert.Equal(Color.white, GameObject.Find("priceText").GetComponent<Renderer>().material.color);

        PlayerPrefs.SetInt("rankIndex", 3);
        Host.LoadScene("market-c#");
        Host.Run(0.1f);
        Host.Tap("_buyButton");
        Assert.Equal(0, PlayerPrefs.GetInt("userMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("bonus_1_is_purchased"));

        Host.PressKey(KeyCode.UpArrow);
        Host.Run(0.1f);
        Host.Tap("_buyButton");
        Assert.Equal(0, PlayerPrefs.GetInt("userMoney"));
        Assert.Equal(0, PlayerPrefs.GetInt("bonus_2_is_purchased"));
        Assert.Equal(Color.red, GameObject.Find("priceText").GetComponent<Renderer>().material.color);
        Assert.Equal(Color.white, GameObject.Find("levelReqText").GetComponent<Renderer>().material.color);
    }
}
