using System.Collections.Generic;
using System.Linq;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tool.Shop;
using TalroDor.DrawClimber;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The rewards' scene pieces: the chest room (its keys, RVWrapper and the room with its chests,
    /// keys and buttons), the skins with their shop sections, the shop's skin by video and the skin
    /// offer, and the items and packs they give in Resources "Data".
    /// </summary>
    public static class Rewards
    {
        /// <summary>
        /// The skins (a red one the daily reward gives, a blue and a green one by video, a gold one
        /// the chest room's best reward), their sections, and the chest room's packs: "Pack1".."Pack9"
        /// giving 10 × N coins, and the gold skin's pack, id 20.
        /// </summary>
        public static void Items()
        {
            var red = Skin("RedSkin", 10, Color.red, 0f);
            var blue = Skin("BlueSkin", 11, Color.blue, 1.2f);
            var green = Skin("GreenSkin", 12, Color.green, 0f);
            var gold = Skin("GoldSkin", 13, Color.yellow, 1.5f);
            Section("FreeSkins", 1, blue, green);
            Section("ChestRoomSkins", 2, gold);
            int coins = Resources.Load<Currency>("Data/Coins").id;
            for (int i = 1; i <= 9; i++)
                Pack("Pack" + i, i, new Color(i / 10f, 0f, 0f, 1f), coins, 10 * i);
            Pack("GoldSkinPack", 20, gold.color, gold.id, 1);
        }

        /// <summary>A skin and its preview body, a coloured cube (scaled by its SkinScale where it has one).</summary>
        static Skin Skin(string name, int id, Color color, float scale)
        {
            var skin = Asset<Skin>(name);
            skin.id = id;
            skin.color = color;
            skin.previewPrefab = EngineLoop.Prefab(() =>
            {
                var body = GameObject.CreatePrimitive(PrimitiveType.Cube);
                body.name = name.Replace("Skin", " Body");
                body.GetComponent<MeshRenderer>().sharedMaterial.color = color;
                Object.DestroyImmediate(body.GetComponent<BoxCollider>());
                if (scale > 0f) body.AddComponent<SkinScale>().scale = scale;
                return body;
            });
            EngineLoop.AddResource("Data/" + name, skin);
            return skin;
        }

        static void Section(string name, int id, params Skin[] skins)
        {
            var section = Asset<SubCategorySkinData>(name);
            section.id = id;
            section.skins = skins.ToList();
            EngineLoop.AddResource("Data/" + name, section);
        }

        static void Pack(string name, int id, Color color, int itemId, int amount)
        {
            var pack = Asset<TalraTia.Tech.Items.Reward>(name);
            pack.id = id;
            pack.color = color;
            pack.contents.Add(new PackContent { id = itemId, amount = amount });
            EngineLoop.AddResource("Data/" + name, pack);
        }

        /// <summary>
        /// The chest room in the game scene: the keys' manager, and RVWrapper with the room on the
        /// level's canvas, nine chests, three keys, the gold skin as its best reward.
        /// </summary>
        public static void ChestRoom(GameObject canvas)
        {
            new GameObject("ChestRoomKeysManager").AddComponent<ChestRoomKeysManager>();
            var wrapper = canvas.UI("RVWrapper").AddComponent<RVWrapper>();
            var room = ChestRoom(wrapper.transform, Picker(20, 1, 2, 3, 4, 5, 6, 7, 8, 9, 20));
            wrapper.Set("modules", new List<RVModule> { room });
        }

        /// <summary>The room, hidden until RVWrapper shows it, with the picker's candidates as its chests' rewards.</summary>
        public static ChestRoom ChestRoom(Transform parent, RewardPicker picker)
        {
            var go = Inactive("ChestRoom", parent);
            var chestRoom = go.AddComponent<ChestRoom>();
            chestRoom.chestArea = go.UI("Chests").AddComponent<ChestArea>();
            chestRoom.chestArea.chest = ChestPrefab();
            chestRoom.chestArea.chestGrid = chestRoom.chestArea.gameObject.UI("Grid");
            chestRoom.keyArea = go.UI("Keys").AddComponent<KeyArea>();
            chestRoom.keyArea.keyPrefab = KeyPrefab();
            chestRoom.bestRewardArea = go.UI("BestReward").AddComponent<BestRewardArea>();
            chestRoom.bestRewardArea.image = chestRoom.bestRewardArea.gameObject.AddComponent<Image>();

            var roomContinue = Button<ButtonStandard>("ButtonContinue");
            UnityEventTools.AddPersistentListener(roomContinue.button.onClick, chestRoom.OnHide);
            chestRoom.Set("buttonHub", Hub(go.transform, Group("ButtonRV", RVButton("ButtonRV", chestRoom)), Group("ButtonContinue", roomContinue)));
            chestRoom.Set("rewardPicker", picker);
            return chestRoom;
        }

        static Chest ChestPrefab()
        {
            return EngineLoop.Prefab(() =>
            {
                var go = new GameObject("Chest", typeof(RectTransform), typeof(Image), typeof(Button));
                var chest = go.AddComponent<Chest>();
                var visual = go.UI("Visual");
                var animator = visual.AddComponent<Animator>();
                // The chest's opening clip asks the room for the reward when it ends.
                animator.AddClipEvent("Open", 0.5f, "ReadyToHide");
                visual.AddComponent<ChestAnimationTrigger>();
                chest.chestVisual = visual.AddComponent<ChestVisual>();
                chest.chestVisual.animator = animator;
                chest.chestHidderBig = HidderPrefab("ChestHidderBig");
                chest.chestHidderText = HidderPrefab("ChestHidderText");
                return go;
            }).GetComponent<Chest>();
        }

        static GameObject HidderPrefab(string name)
        {
            return EngineLoop.Prefab(() =>
            {
                var go = new GameObject(name, typeof(RectTransform));
                var hidder = go.AddComponent<ChestHidder>();
                hidder.animator = go.AddComponent<Animator>();
                // The reward's reveal clip tells the hidder when the reward is shown.
                hidder.animator.AddClipEvent("Open", 0.3f, "OnOpened");
                hidder.text = go.UI("Amount", typeof(Text)).GetComponent<Text>();
                hidder.image = go.UI("Icon", typeof(Image)).GetComponent<Image>();
                return go;
            });
        }

        static KeyVisual KeyPrefab()
        {
            return EngineLoop.Prefab(() =>
            {
                var go = new GameObject("Key", typeof(RectTransform));
                var key = go.AddComponent<KeyVisual>();
                key.image = go.AddComponent<Image>();
                key.disableColor = Color.gray;
                key.fadeLight = go.UI("FadeLight", typeof(Image)).GetComponent<Image>();
                return go;
            }).GetComponent<KeyVisual>();
        }

        /// <summary>A module is hidden until RVWrapper shows it.</summary>
        public static GameObject Inactive(string name, Transform parent)
        {
            var go = parent.gameObject.UI(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>Hidden until its hub shows its group.</summary>
        public static T Button<T>(string name) where T : ButtonHandler
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            var handler = go.AddComponent<T>();
            handler.button = go.GetComponent<Button>();
            return handler;
        }

        /// <summary>The video button: its end goes to the module, as wired in the Inspector.</summary>
        public static ButtonRV RVButton(string name, RVModule module)
        {
            var button = Button<ButtonRV>(name);
            button.placement = module.ModuleName;
            UnityEventTools.AddPersistentListener(button.onRewardedVideoCompleted, module.OnRewardedVideoCompleted);
            return button;
        }

        public static State Group(string name, params ButtonHandler[] buttons)
        {
            return new State { name = name, buttonHandlers = buttons.ToList() };
        }

        public static ButtonHub Hub(Transform parent, params State[] states)
        {
            var hub = parent.gameObject.UI("Buttons").AddComponent<ButtonHub>();
            hub.states = states.ToList();
            foreach (var button in states.SelectMany(x => x.buttonHandlers))
                button.transform.SetParent(hub.transform, false);
            return hub;
        }

        public static RewardPicker Picker(int bestRewardId, params int[] packIds)
        {
            var picker = new RewardPicker();
            picker.Set("candidates", packIds.Select(x => new Candidate { id = x }).ToList());
            picker.Set("bestRewardId", bestRewardId);
            return picker;
        }

        /// <summary>
        /// The shop, kept with the menu: the skins by video and those of the chest room.
        /// </summary>
        public static void Shop(GameObject menu)
        {
            var shop = menu.Child("Shop").AddComponent<Shop>();
            shop.Set("freeSkins", Resources.Load<SubCategorySkinData>("Data/FreeSkins"));
            shop.Set("chestRoomSkins", Resources.Load<SubCategorySkinData>("Data/ChestRoomSkins"));
        }

        /// <summary>
        /// The shop's button on the level's canvas and the panel it opens: a skin by video (then its
        /// cooldown, shown on the button's text) and the close button.
        /// </summary>
        public static void ShopMenu(GameObject canvas)
        {
            var panel = canvas.UI("ShopPanel");
            panel.SetActive(false);
            var skinByVideo = panel.AddComponent<RVOnlyButton>();
            skinByVideo.buttonPicker = panel.Button("SkinVideoButton", skinByVideo.ShowRewardedVideo).GetComponent<Button>();
            skinByVideo.PiFuDaojiShiOrFree = skinByVideo.buttonPicker.gameObject.UI("SkinVideoText", typeof(Text)).GetComponent<Text>();
            UnityEventTools.AddBoolPersistentListener(panel.Button("ShopCloseButton", null).GetComponent<Button>().onClick, panel.SetActive, false);

            var button = Services.MenuButton<ShopButton>(canvas, "ShopButton");
            UnityEventTools.AddBoolPersistentListener(button.GetComponent<Button>().onClick, panel.SetActive, true);
        }

        /// <summary>
        /// The skin offer ("PopupWindowCanvas" in Resources): its window with the skin's icon, the
        /// play-ad toggle, the video button and the close button (shown a second later).
        /// </summary>
        public static GameObject SkinOffer()
        {
            return EngineLoop.Prefab(() =>
            {
                var go = new GameObject("PopupWindowCanvas", typeof(Canvas));
                var offer = go.AddComponent<PopupWindowPanel>();
                offer.mGO = go;
                offer.mWindow = go.UI("SkinOfferWindow");
                offer.mIcon = offer.mWindow.UI("SkinOfferIcon", typeof(Image)).GetComponent<Image>();
                offer.mPlayAdToggle = offer.mWindow.UI("SkinOfferToggle", typeof(Toggle)).GetComponent<Toggle>();
                offer.mAdButton = offer.mWindow.Button("SkinOfferAdButton", offer.OnClickPlayAd);
                offer.mCloseButton = offer.mWindow.Button("SkinOfferCloseButton", offer.OnClickCloseButton);
                offer.mWindow.SetActive(false);
                offer.Set("mRVSkinData", Resources.Load<SubCategorySkinData>("Data/FreeSkins"));
                return go;
            });
        }
    }
}
