/*
 * Read access to a profile's chests: drops, the free chest, the wins chest and numbered slot
 * chests, with checks for empty slots and for slots that are opening.
 */
using System.Collections.Generic;
using BRINOLIO.ServerApi;
namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IProfileChests {

        ChestDropResponseTO[] GetDrops();

        ProfileChests.FreeChest GetFreeChest();

        ProfileChests.WinsChest GetWinsChest();

        ProfileChests.SlotChest GetSlotChest(int slotId);

        ProfileChests.SlotChest[] GetSlotChests();

        List<ProfileChests.ChestBase> GetChests();

        bool HasEmptySlots();

        bool IsOtherSlotOpening(ProfileChests.SlotChest chest);

        bool IsAnySlotOpening();

    } // IProfileChests

}
