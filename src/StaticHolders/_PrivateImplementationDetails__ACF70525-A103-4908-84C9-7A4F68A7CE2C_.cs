/*
 * Provides process-wide storage cells, each a sealed class whose static field Value holds one
 * object or value of a single type. None of the classes declares a method or constructor, so reads
 * and writes go straight to the field from code elsewhere in the assembly, and whatever one caller
 * stores is what every later reader sees. Apart from two readonly helpers, no field has an
 * initializer, so each Value starts at its type's default (null for reference types) until a
 * caller assigns it. No field is guarded by a lock, so the calling code alone decides the order of
 * assignments and reads.
 */
namespace StaticHolders
{
    /// <summary>
    /// Holds only static state, so an instance made through the implicit parameterless constructor
    /// carries no data of its own; all use goes through GaugeBarSlot.Value.
    /// </summary>
    sealed class GaugeBarSlot
    {
        internal static GaugeBar Value;
    }
    sealed class ArmorDataSlot
    {
        internal static ArmorData_TorraLor Value;
    }
    sealed class ActionSlot
    {
        /// <summary>
        /// Invoking Value while it is still null throws NullReferenceException, so callers test it
        /// first or use Value?.Invoke(). Using += and -= builds or trims a multicast list that
        /// every reader of the slot shares.
        /// </summary>
        internal static System.Action Value;
    }
    sealed class UICameraSlot
    {
        internal static UICamera Value;
    }
    sealed class AudioCategorySlot
    {
        internal static AudioCategory Value;
    }
    sealed class IntIntDictionarySlot
    {
        /// <summary>
        /// The slot holds only a reference and creates no dictionary, so Value must be assigned
        /// before Add or the indexer is used. Add throws on a duplicate key while the indexer
        /// setter overwrites: storing 5→1 and then setting Value[5] = 2 leaves one entry holding 2.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<int, int> Value;
    }
    sealed class UICenterOnChildSlot
    {
        internal static UICenterOnChild Value;
    }
    sealed class UIButtonSlot
    {
        internal static UIButton Value;
    }
    sealed class FloatArraySlot
    {
        /// <summary>
        /// Arrays are reference types, so assigning one here shares it rather than copying it:
        /// after Value = arr, setting arr[0] = 1.5f makes Value[0] read 1.5f as well.
        /// </summary>
        internal static float[] Value;
    }
    sealed class PvpEnemyActorSlot
    {
        internal static PVPEnemyActor Value;
    }
    sealed class TrainingDataSlot
    {
        internal static TrainingData Value;
    }
    sealed class FsmStateActionSlot
    {
        internal static HutongGames.PlayMaker.FsmStateAction Value;
    }
    sealed class GameObjectActionSlot
    {
        internal static System.Action<UnityEngine.GameObject> Value;
    }
    sealed class UIButtonKeysSlot
    {
        internal static UIButtonKeys Value;
    }
    sealed class CharacterVoiceDataSlot
    {
        internal static CharacterVoiceData Value;
    }
    sealed class Vector4ListSlot
    {
        /// <summary>
        /// Vector4 is a struct, so an element fetched from the list is a copy, and changing its x
        /// on that copy leaves the stored element unchanged until the copy is written back.
        /// </summary>
        internal static BetterList<UnityEngine.Vector4> Value;
    }
    sealed class UIProgressBarSlot
    {
        internal static UIProgressBar Value;
    }
    sealed class UIGridSlot
    {
        internal static UIGrid Value;
    }
    sealed class ColliderSlot
    {
        /// <summary>
        /// Unity overloads == for UnityEngine.Object, so after the referenced collider is
        /// destroyed, Value == null is true even though the field still holds the managed
        /// reference; only assigning null actually clears the slot.
        /// </summary>
        internal static UnityEngine.Collider Value;
    }
    sealed class NcCurveAnimationSlot
    {
        internal static NcCurveAnimation Value;
    }
    sealed class AudioSourceSlot
    {
        internal static UnityEngine.AudioSource Value;
    }
    sealed class UIDrawCallSlot
    {
        internal static UIDrawCall Value;
    }
    sealed class InvBaseItemSlot
    {
        internal static InvBaseItem Value;
    }
    sealed class FsmVector3Slot
    {
        internal static HutongGames.PlayMaker.FsmVector3 Value;
    }
    sealed class NMChannelConnectOptionSlot
    {
        internal static NMChannelConnectOption Value;
    }
    sealed class NMFacebookProfileSlot
    {
        internal static NMFacebookProfile Value;
    }
    sealed class AsyncOperationSlot
    {
        internal static UnityEngine.AsyncOperation Value;
    }
    sealed class AnimationStateListSlot
    {
        internal static System.Collections.Generic.List<UnityEngine.AnimationState> Value;
    }
    sealed class WeaponDataSlot
    {
        internal static WeaponData_TorraLor Value;
    }
    sealed class MeleeWeaponTrail2Slot
    {
        internal static MeleeWeaponTrail2 Value;
    }
    sealed class ProtocolsContentsOnOffActionSlot
    {
        internal static System.Action<HttpGameServer.ProtocolsContentsOnOff.Res> Value;
    }
    sealed class NMWeChatProfileSlot
    {
        internal static NMWeChatProfile Value;
    }
    sealed class AccessoryDataSlot
    {
        internal static AccessoryData_TorraLor Value;
    }
    sealed class UITweenerSlot
    {
        internal static UITweener Value;
    }
    sealed class FsmVarSlot
    {
        internal static HutongGames.PlayMaker.FsmVar Value;
    }
    sealed class DisplayMissionListSlot
    {
        internal static DisplayMissionList Value;
    }
    sealed class ItemOptionDataArraySlot
    {
        internal static ItemOptionData[] Value;
    }
    sealed class EnemyAIFsmGeneralSlot
    {
        internal static EnemyAIFSMGeneral Value;
    }
    sealed class UIPatchSlot
    {
        internal static UIPatch Value;
    }
    /// <summary>
    /// AndroidJavaClass implements IDisposable and wraps a Java-side reference, and it stays
    /// reachable for as long as this field points to it; nothing in this class disposes the old
    /// object when Value is replaced.
    /// </summary>
    sealed class AndroidJavaClassSlot
    {
        internal static UnityEngine.AndroidJavaClass Value;
    }
    sealed class SphereColliderSlot
    {
        internal static UnityEngine.SphereCollider Value;
    }
    sealed class AssetBundlePatchInfoDictionarySlot
    {
        /// <summary>
        /// String keys are compared with whatever comparer the assigned dictionary was built with;
        /// a dictionary built without one uses ordinal, case-sensitive equality, so "Patch" and
        /// "patch" would be separate keys.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, PatchInfo.AssetBundlePatchInfo> Value;
    }
    sealed class GameModeBuffDataDictionarySlot
    {
        internal static SerializableDictionary<EGameMode, BuffData_TorraLor> Value;
    }
    sealed class MeleeWeaponTrail3Slot
    {
        internal static MeleeWeaponTrail3 Value;
    }
    sealed class SpringPanelSlot
    {
        internal static SpringPanel Value;
    }
    sealed class CharResInfoOutGameSlot
    {
        internal static CharResInfo_OutGame Value;
    }
    sealed class AnimationSlot
    {
        internal static UnityEngine.Animation Value;
    }
    sealed class ProtocolReloadAllActionSlot
    {
        internal static System.Action<HttpGameServer.ProtocolReloadAll.Res> Value;
    }
    sealed class LocalizationSlot
    {
        internal static Localization Value;
    }
    sealed class NetClientSlot
    {
        internal static Nettention.Proud.NetClient Value;
    }
    sealed class StringActionSlot
    {
        internal static System.Action<string> Value;
    }
    sealed class PropertyInfoSlot
    {
        /// <summary>
        /// PropertyInfo.GetValue(target, null) needs an instance as target for an instance property
        /// and null for a static one; a PropertyInfo kept here can be reused across many targets.
        /// </summary>
        internal static System.Reflection.PropertyInfo Value;
    }
    sealed class AndroidJavaObjectSlot
    {
        internal static UnityEngine.AndroidJavaObject Value;
    }
    sealed class HudTextSlot
    {
        internal static HUDText Value;
    }
    sealed class EquipmentbookDataListSlot
    {
        internal static System.Collections.Generic.List<EquipmentbookData> Value;
    }
    sealed class UIRectSlot
    {
        internal static UIRect Value;
    }
    sealed class ArmorSetDataSlot
    {
        internal static ArmorSetData_TorraLor Value;
    }
    sealed class StringListSlot
    {
        internal static System.Collections.Generic.List<string> Value;
    }
    sealed class UIPlaySoundSlot
    {
        internal static UIPlaySound Value;
    }
    sealed class PlayerSkillInfoSDataSlot
    {
        internal static PlayerSkillInfoSData Value;
    }
    sealed class InvGameItemSlot
    {
        internal static InvGameItem Value;
    }
    sealed class WwwSlot
    {
        /// <summary>
        /// WWW implements IDisposable, and storing it here keeps the request object reachable until
        /// the field is reassigned or set to null.
        /// </summary>
        internal static UnityEngine.WWW Value;
    }
    sealed class GuildWarUserInfoSlot
    {
        internal static GuildWar.UserInfo_GuildWar Value;
    }
    sealed class AchievementDataListSlot
    {
        internal static System.Collections.Generic.List<AchievementData> Value;
    }
    sealed class SkinnedMeshRendererArraySlot
    {
        internal static UnityEngine.SkinnedMeshRenderer[] Value;
    }
    sealed class UIWidgetSlot
    {
        internal static UIWidget Value;
    }
    sealed class CPetItemSlot
    {
        internal static CPetItem Value;
    }
    sealed class BuffDataSlot
    {
        internal static BuffData_TorraLor Value;
    }
    sealed class SortedListArraySlot
    {
        /// <summary>
        /// Assigning new SortedList&lt;int, int&gt;[3] gives three null elements, each of which
        /// needs its own SortedList before use; within each list keys stay ascending, so adding 9,
        /// 2 and 5 enumerates as 2, 5, 9.
        /// </summary>
        internal static System.Collections.Generic.SortedList<int, int>[] Value;
    }
    sealed class UIDragDropContainerSlot
    {
        internal static UIDragDropContainer Value;
    }
    sealed class ResultListSlot
    {
        internal static System.Collections.Generic.List<RevivabilityPopup.Result> Value;
    }
    sealed class ObjectSlot
    {
        /// <summary>
        /// Value can be reassigned by any caller in the assembly, whereas NullObject below is
        /// readonly and set to null once during type initialization, so it reads as null from then
        /// on.
        /// </summary>
        internal static object Value;
        internal static readonly object NullObject = null;
    }
    sealed class IndicatorSlot
    {
        internal static Indicator Value;
    }
    sealed class StringSlot
    {
        internal static string Value;
    }
    sealed class CharacterItemInfoSlot
    {
        internal static CharacterItemInfo Value;
    }
    sealed class NMAppleGameCenterProfileSlot
    {
        internal static NMAppleGameCenterProfile Value;
    }
    sealed class AnimationClipArraySlot
    {
        internal static UnityEngine.AnimationClip[] Value;
        /// <summary>
        /// Built once when the type initializes, this zero-length array has no elements that can
        /// change, and readonly stops the field being reassigned, so one instance can be handed out
        /// wherever an empty clip array is needed. Value does not start as this array: a foreach
        /// over EmptyAnimationClips runs zero times, while a foreach over an unassigned Value
        /// throws NullReferenceException.
        /// </summary>
        internal static readonly UnityEngine.AnimationClip[] EmptyAnimationClips = new UnityEngine.AnimationClip[0];
    }
    sealed class CinematicTriggerSlot
    {
        internal static CinematicTrigger Value;
    }
    sealed class AchievementManagerSlot
    {
        internal static AchievementManager Value;
    }
    sealed class WeakReferenceSlot
    {
        /// <summary>
        /// The slot keeps the WeakReference object alive but not its Target, which the garbage
        /// collector may still reclaim; after that Target returns null and IsAlive is false, so
        /// callers read Target once into a local and check that local.
        /// </summary>
        internal static System.WeakReference Value;
    }
    sealed class PlayerActorSlot
    {
        internal static PlayerActor Value;
    }
    sealed class JsonNodeSlot
    {
        internal static SimpleJSON.JSONNode Value;
    }
    sealed class PlayerBasicAnimationSetDataSlot
    {
        internal static PlayerBasicAnimationSetData Value;
    }
    sealed class AnimationStateSlot
    {
        internal static UnityEngine.AnimationState Value;
    }
    sealed class InvenCellSlot
    {
        internal static InvenSlot Value;
    }
    sealed class PlayerSkillInfoSlot
    {
        internal static PlayerSkillInfo Value;
    }
    sealed class FsmTextureSlot
    {
        internal static HutongGames.PlayMaker.FsmTexture Value;
    }
    sealed class DbInfomationSlot
    {
        internal static DBInfomation_TorraLor Value;
    }
    sealed class NcFrameInfoArraySlot
    {
        internal static NcSpriteFactory.NcFrameInfo[] Value;
    }
    sealed class FsmGameObjectSlot
    {
        internal static HutongGames.PlayMaker.FsmGameObject Value;
    }
    sealed class CinematicControllerSlot
    {
        internal static CinematicController Value;
    }
    sealed class AudioClipSlot
    {
        internal static UnityEngine.AudioClip Value;
    }
    sealed class GuildInfoSlot
    {
        internal static GuildInfo Value;
    }
    sealed class ColorArraySlot
    {
        /// <summary>
        /// Color is a struct stored inline in the array, so Value[i].a = 0.5f writes straight into
        /// the element without fetching and storing back a copy.
        /// </summary>
        internal static UnityEngine.Color[] Value;
    }
    sealed class FadeEffectSlot
    {
        internal static FadeEffect Value;
    }
    sealed class AchievementPresentListSlot
    {
        internal static System.Collections.Generic.List<AchievementPresent> Value;
    }
    sealed class CArmorItemSlot
    {
        internal static CArmorItem Value;
    }
    sealed class UIAtlasSlot
    {
        internal static UIAtlas Value;
    }
    sealed class UILabelSlot
    {
        internal static UILabel Value;
    }
    sealed class SpriteSlot
    {
        internal static UnityEngine.Sprite Value;
    }
    sealed class QuestAnimationSetSlot
    {
        internal static QuestAnimationSet Value;
    }
    sealed class CWeaponItemSlot
    {
        internal static CWeaponItem Value;
    }
    sealed class FrameMoveResultSlot
    {
        internal static Nettention.Proud.FrameMoveResult Value;
    }
    sealed class MatItemArraySlot
    {
        internal static MATSDK.MATItem[] Value;
    }
    sealed class BmGlyphSlot
    {
        internal static BMGlyph Value;
    }
    sealed class ActiveUiHudSlot
    {
        internal static ActiveUIHUD Value;
    }
    sealed class AnimationClipSlot
    {
        internal static UnityEngine.AnimationClip Value;
    }
    sealed class CharacterWeaponPairSlot
    {
        internal static Util.Pair<eCharacterCode, System.Collections.Generic.List<eWeaponType>> Value;
    }
    sealed class ObjectArraySlot
    {
        /// <summary>
        /// Array covariance lets this hold a string[]; storing a non-string into it then throws
        /// ArrayTypeMismatchException, as in Value = new string[1]; Value[0] = 5;.
        /// </summary>
        internal static object[] Value;
    }
    sealed class TypewriterEffectSlot
    {
        internal static TypewriterEffect Value;
    }
    sealed class LineRendererSlot
    {
        internal static UnityEngine.LineRenderer Value;
    }
    sealed class SkillInfoDataSlot
    {
        internal static SkillInfoData Value;
    }
    sealed class PoolableObjectSlot
    {
        internal static PoolableObject Value;
    }
    sealed class UISpriteSlot
    {
        internal static UISprite Value;
    }
    sealed class MixamoTransitionSlot
    {
        internal static Mixamo.Transition Value;
    }
    sealed class PlayMakerFsmSlot
    {
        internal static PlayMakerFSM Value;
    }
    sealed class AudioObjectSlot
    {
        internal static AudioObject Value;
    }
    sealed class TouchScreenKeyboardSlot
    {
        internal static UnityEngine.TouchScreenKeyboard Value;
    }
    sealed class UIEventTriggerSlot
    {
        internal static UIEventTrigger Value;
    }
    sealed class ProjectilePropertySlot
    {
        internal static ProjectileProperty Value;
    }
    sealed class UIGuildWarSearchSlot
    {
        internal static UIGuildWar_Search Value;
    }
    sealed class PostPurposeDataSlot
    {
        internal static PostPurposeData Value;
    }
    sealed class CameraAngleInfoSlot
    {
        internal static CameraAngleInfo Value;
    }
    sealed class CItemSlot
    {
        internal static CItem Value;
    }
    sealed class PushEffectToPoolSlot
    {
        internal static PushEffectToPool Value;
    }
    sealed class InputSensorSlot
    {
        internal static InputSensor Value;
    }
    sealed class NMCipherSlot
    {
        internal static NMCipher Value;
    }
    sealed class FsmAnimationCurveSlot
    {
        internal static HutongGames.PlayMaker.FsmAnimationCurve Value;
    }
    sealed class StringIndicatorDictionarySlot
    {
        internal static System.Collections.Generic.Dictionary<string, Indicator> Value;
    }
    sealed class HelperInfoArrayActionSlot
    {
        internal static System.Action<HelperInfo[]> Value;
    }
    sealed class RenderTextureSlot
    {
        internal static UnityEngine.RenderTexture Value;
    }
    sealed class ActiveUiGaugeSlot
    {
        internal static ActiveUIGauge Value;
    }
    sealed class TrackedReferenceSlot
    {
        internal static UnityEngine.TrackedReference Value;
    }
    sealed class EnemyActorSlot
    {
        internal static EnemyActor Value;
    }
    sealed class ComponentSlot
    {
        internal static UnityEngine.Component Value;
    }
    sealed class LongArraySlot
    {
        internal static long[] Value;
    }
    sealed class EventDelegateParameterArraySlot
    {
        internal static EventDelegate.Parameter[] Value;
    }
    sealed class QuestMonsterDataSlot
    {
        internal static QuestMonsterData_TorraLor Value;
    }
    sealed class CatalogueDictionarySlot
    {
        /// <summary>
        /// Value[code] returns a SortedList ordered by its int keys, and reading a missing
        /// eCharacterCode through the indexer throws KeyNotFoundException, whereas TryGetValue
        /// returns false.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<eCharacterCode, System.Collections.Generic.SortedList<int, CatalogueInfo>> Value;
    }
    sealed class StreamReaderSlot
    {
        /// <summary>
        /// StreamReader implements IDisposable, and the stream it reads stays open while this field
        /// refers to it unless some caller disposes it.
        /// </summary>
        internal static System.IO.StreamReader Value;
    }
    sealed class CAccessoryItemSlot
    {
        internal static CAccessoryItem Value;
    }
    sealed class HelperInfoArraySlot
    {
        internal static HelperInfo[] Value;
    }
    sealed class FsmBoolSlot
    {
        internal static HutongGames.PlayMaker.FsmBool Value;
    }
    sealed class FunctionCallSlot
    {
        internal static HutongGames.PlayMaker.FunctionCall Value;
    }
    sealed class FsmVector2Slot
    {
        internal static HutongGames.PlayMaker.FsmVector2 Value;
    }
    sealed class IIndicatorSlot
    {
        /// <summary>
        /// Typed by interface, so any implementing type can be stored here; a struct implementation
        /// would be boxed on assignment, and later changes to the original struct would not reach
        /// the stored copy.
        /// </summary>
        internal static IIndicator Value;
    }
    sealed class TransformSlot
    {
        internal static UnityEngine.Transform Value;
    }
    sealed class ChatManagerSlot
    {
        internal static ChatManager Value;
    }
    sealed class NMChannelConnectOptionListSlot
    {
        internal static System.Collections.Generic.List<NMChannelConnectOption> Value;
    }
    sealed class FsmFloatSlot
    {
        internal static HutongGames.PlayMaker.FsmFloat Value;
    }
    sealed class GuiSkinSlot
    {
        internal static UnityEngine.GUISkin Value;
    }
    sealed class FriendActorSlot
    {
        internal static FriendActor Value;
    }
    sealed class AchievementSeedDictionarySlot
    {
        internal static System.Collections.Generic.Dictionary<int, AchievementSeed> Value;
    }
    sealed class EffectPoolSlot
    {
        internal static EffectPool Value;
    }
    sealed class StringStringDictionarySlot
    {
        internal static System.Collections.Generic.Dictionary<string, string> Value;
    }
    sealed class CoroutineSlot
    {
        internal static UnityEngine.Coroutine Value;
    }
    sealed class ArrayListSlot
    {
        /// <summary>
        /// ArrayList stores elements as object, so an added int is boxed and must be unboxed as
        /// (int)Value[0]; casting that element directly to long throws InvalidCastException.
        /// </summary>
        internal static System.Collections.ArrayList Value;
    }
    sealed class ReceiveItemSlot
    {
        internal static ReceiveItem Value;
    }
    sealed class ArmorStatsSlot
    {
        internal static ArmorStats Value;
    }
    sealed class UICursorSlot
    {
        internal static UICursor Value;
    }
    sealed class TextureSlot
    {
        internal static UnityEngine.Texture Value;
    }
    sealed class UIListItemSlot
    {
        internal static UIListItem Value;
    }
    sealed class NMFacebookProfileListSlot
    {
        internal static System.Collections.Generic.List<NMFacebookProfile> Value;
    }
    sealed class EnemySkillInfoSDataSlot
    {
        internal static EnemySkillInfoSData Value;
    }
    sealed class CharArraySlot
    {
        /// <summary>
        /// A char array is mutable, unlike a string: new string(Value) copies the current
        /// characters, so later writes to the array do not change a string already built from it.
        /// </summary>
        internal static char[] Value;
    }
    sealed class UIPanelSlot
    {
        internal static UIPanel Value;
    }
    sealed class BoxColliderSlot
    {
        internal static UnityEngine.BoxCollider Value;
    }
    sealed class MonsterDataSlot
    {
        internal static MonsterData_TorraLor Value;
    }
    sealed class SelectFriendPopupSlot
    {
        internal static SelectFriendPopup Value;
    }
    sealed class BuffCostSlot
    {
        internal static BuffCost Value;
    }
    sealed class NMKakaoProfileSlot
    {
        internal static NMKakaoProfile Value;
    }
    sealed class EventDelegateListSlot
    {
        internal static System.Collections.Generic.List<EventDelegate> Value;
    }
    sealed class CapsuleColliderSlot
    {
        internal static UnityEngine.CapsuleCollider Value;
    }
    sealed class ShopSlot
    {
        internal static Shop Value;
    }
    sealed class CoroutinesSlot
    {
        internal static Coroutines Value;
    }
    sealed class UIPlayTweenSlot
    {
        internal static UIPlayTween Value;
    }
    sealed class InputListenerSlot
    {
        internal static InputListener Value;
    }
    sealed class Vector3ListSlot
    {
        internal static BetterList<UnityEngine.Vector3> Value;
    }
    sealed class OutGameEventTutorialSlot
    {
        internal static OutGameEventTutorial Value;
    }
    sealed class FsmOwnerDefaultSlot
    {
        internal static HutongGames.PlayMaker.FsmOwnerDefault Value;
    }
    sealed class GuildWarUserInfoArraySlot
    {
        internal static GuildWar.UserInfo_GuildWar[] Value;
    }
    sealed class MethodInfoSlot
    {
        /// <summary>
        /// MethodInfo.Invoke wraps any exception thrown by the called method in a
        /// TargetInvocationException, whose InnerException holds the original.
        /// </summary>
        internal static System.Reflection.MethodInfo Value;
    }
    sealed class PurchaseListSlot
    {
        /// <summary>
        /// The list is shared by every reader, so adding or removing a purchase while another
        /// caller is in a foreach over it makes that enumeration throw InvalidOperationException.
        /// </summary>
        internal static System.Collections.Generic.List<DraveLio.IAP.Purchase> Value;
    }
    sealed class FieldInfoSlot
    {
        /// <summary>
        /// FieldInfo.GetValue takes the owning instance for an instance field and null for a static
        /// field, and it returns value-type fields boxed as object.
        /// </summary>
        internal static System.Reflection.FieldInfo Value;
    }
}
