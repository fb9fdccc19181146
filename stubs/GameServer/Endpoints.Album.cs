using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>Every sword id the player has held, for the album; the swords held now are added as it is read.</summary>
        public List<int> SwordCollection { get; set; } = new List<int>();
        /// <summary>The scene ids the album shows as seen.</summary>
        public List<int> AlbumScenes { get; set; } = new List<int>();
        /// <summary>Anniversary id to the sword ids whose anniversary voice the player opened.</summary>
        public Dictionary<int, List<int>> OpenVoices { get; set; } = new Dictionary<int, List<int>>();

        /// <summary>The player's sword collection (player swords, ids below 10000), with the swords held now taken in.</summary>
        public List<int> CollectedSwords(MasterData master)
        {
            foreach (int id in Swords.Values.Select(s => s.SwordId).Where(id => id < 10000 && master.SwordRow(id) != null))
                if (!SwordCollection.Contains(id)) SwordCollection.Add(id);
            return SwordCollection;
        }
    }

    /// <summary>The album (AlbumManager): the sword and scene collections and the anniversary voices.</summary>
    sealed partial class Endpoints
    {
        /// <summary>The consumable that opens one anniversary voice (AlbumManager.SOGONKI_ID).</summary>
        const int VoiceOpenerItemId = 24;

        /// <summary>The stand-in's service start: anniversary N's voices can be opened from N years after it.</summary>
        static readonly DateTime ServiceStart = new DateTime(2020, 1, 1);

        void MapAlbum(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/album/list", AlbumList);
            MapWorld(app, "/album/openvoice", OpenVoice);
        }

        /// <summary>
        /// AlbumManager.ServerRequest: data="{}". Mapped onto API.Album (scene string[]; sword objects
        /// with int sword_id, string image_flg) and read as JSON: each sword's letter (int.Parse: the letters read,
        /// LetterList.setData opens that many of the letter box), see Letters below,
        /// scene ids (JsonUtil.toInt), anniversary (Anniversary voices below).
        /// </summary>
        object AlbumList(Call call)
        {
            Player p = call.Player;
            return new
            {
                // image_flg: bit 1, the first card image, which every collected sword shows.
                sword = p.CollectedSwords(call.Master).Select(id => new { sword_id = id, image_flg = "1", letter = Letters(call.Master, p, id) }).ToArray(),
                scene = p.AlbumScenes.Select(id => id.ToString()).ToArray(),
                anniversary = AnniversaryVoices(call),
            };
        }

        /// <summary>
        /// The letters read (Player.LettersRead) of the swords sent on training as this sword id: a sword of its
        /// Base_id, itself no trained form (Symbol 2, which writes none); the most read of any such sword.
        /// </summary>
        static int Letters(MasterData master, Player p, int swordId)
        {
            string[] row = master.SwordRow(swordId);
            if (int.Parse(row[4]) == Kiwame) return 0;
            return p.LettersRead.Where(l => p.Swords.ContainsKey(l.Key) && master.SwordRow(p.Swords[l.Key].SwordId)[1] == row[1])
                .Select(l => l.Value).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// AnniversaryVoiceData.setData: per anniversary_voice_master row, anniversary_id, is_valid
        /// (Convert.ToBoolean of its text) and open, the sword ids opened.
        /// </summary>
        object[] AnniversaryVoices(Call call)
        {
            return call.Master.Rows("anniversary_voice_master").Select(r => int.Parse(r[0])).Select(id => (object)new
            {
                anniversary_id = id,
                is_valid = ServiceStart.AddYears(id) <= call.Now,
                open = call.Player.OpenVoices.TryGetValue(id, out List<int> open) ? open.ToArray() : new int[0],
            }).ToArray();
        }

        /// <summary>
        /// AlbumManager.SendVoiceOpenItemUse: form anniversary_id, sword_id. One voice opener is used
        /// and the voice stays open: the reply has the anniversary list again. A voice already open:
        /// status 0 without "anniversary" (the client says it is open). Refused: an anniversary not
        /// yet valid, a sword it does not list or the player never held, no voice opener.
        /// </summary>
        object OpenVoice(Call call)
        {
            Player p = call.Player;
            int anniversaryId = call.Int("anniversary_id");
            int swordId = call.Int("sword_id");
            bool listed = call.Master.Rows("anniversary_voice_sword_master").Any(r => int.Parse(r[0]) == anniversaryId && int.Parse(r[2]) == swordId);
            if (!listed || ServiceStart.AddYears(anniversaryId) > call.Now || !p.CollectedSwords(call.Master).Contains(swordId))
                throw new Refused(Status.Param);
            if (p.OpenVoices.TryGetValue(anniversaryId, out List<int> open) && open.Contains(swordId))
                return new { };
            if (!p.Items.TryGetValue(VoiceOpenerItemId, out int openers) || openers < 1)
                throw new Refused(Status.Param);
            p.Items[VoiceOpenerItemId] = openers - 1;
            if (open == null) p.OpenVoices[anniversaryId] = open = new List<int>();
            open.Add(swordId);
            return new { anniversary = AnniversaryVoices(call) };
        }
    }
}
