/*
 * Wraps an ApiEmployTrain record with display-ready strings for list and detail views. The
 * converting constructor copies every raw field and derives the display fields: zt is truncated to
 * 15 characters and nr to 45 with "..." added, nullable dates become "yyyy/MM/dd HH:mm" text or an
 * empty string, and hfbz becomes a reply-status label. ParseTrain goes the other way and builds an
 * ApiEmployTrain from the submitted fields, with the Id set to 0 and the review and reply fields
 * blanked.
 */
using System;
using System.Collections.Generic;
using Refit;

using Newtonsoft.Json;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Reactive.Subjects;
using Connectivity.Plugin;
using Ralnerex.Framework;

namespace PocketDoctor
{
    public class EmployTrainEntity
    {
        public int Id { get; set; }
        public string zt { get; set; }
        public string ztdisplay { get; set; }
        public string nr { get; set; }
        public string nrdisplay { get; set; }
        public string lx { get; set; }
        public string lxmc { get; set; }
        public DateTime? tjsj { get; set; }
        public string tjsjdisplay { get; set; }
        public string tjr { get; set; }
        public string tjid { get; set; }
        public string shbz { get; set; }
        public string shr { get; set; }
        public DateTime? hfsj { get; set; }
        public string hfsjdisplay { get; set; }
        public string hfr { get; set; }
        public string hfbz { get; set; }
        public string hfbzdisplay { get; set; }
        public string hfnr { get; set; }
        public DateTime? shsj { get; set; }
        public string shsjdisplay { get; set; }
        public DateTime? cjsj { get; set; }
        public string cjsjdisplay { get; set; }
        public List<ApiAfficheAttach> Affiches { get; set; }

        /// <summary>
        /// Leaves every property at its default (null, 0 or no date), so the display fields stay
        /// null unless they are set afterwards.
        /// </summary>
        public EmployTrainEntity()
        {

        }

        public EmployTrainEntity(ApiEmployTrain entity)
        {
            this.Id = entity.Id;
            this.zt = entity.zt;
            // A 20-character zt becomes its first 15 characters plus "...", giving 18 characters;
            // a zt of 15 characters or fewer, or a null or empty one, is copied unchanged.
            if (!string.IsNullOrEmpty(entity.zt) && entity.zt.Length > 15)
            {
                ztdisplay = this.zt.Substring(0, 15) + "...";
            }
            else
            {
                ztdisplay = entity.zt;
            }
            this.nr = entity.nr;
            // Same rule as zt but with a 45-character limit; a 50-character nr is shown as 45
            // characters plus "...".
            if (!string.IsNullOrEmpty(entity.nr) && entity.nr.Length > 45)
            {
                nrdisplay = entity.nr.Substring(0, 45) + "...";
            }
            else
            {
                nrdisplay = entity.nr;
            }

            this.lx = entity.lx;
            this.lxmc = entity.lxmc;
            this.tjsj = entity.tjsj;
            if (entity.tjsj.HasValue)
            {
                // The format is 24-hour with zero padding, so an evening time of 9:05 is written
                // as 21:05.
                this.tjsjdisplay = Convert.ToDateTime(entity.tjsj).ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                // An empty string rather than null, so a bound label shows nothing when there is
                // no date.
                this.tjsjdisplay = "";
            }
            this.tjr = entity.tjr;
            this.tjid = entity.tjid;
            this.shbz = entity.shbz;
            this.shr = entity.shr;
            this.hfsj = entity.hfsj;
            if (entity.hfsj.HasValue)
            {
                this.hfsjdisplay = Convert.ToDateTime(entity.hfsj).ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                this.hfsjdisplay = "";
            }
            this.hfr = entity.hfr;
            this.hfbz = entity.hfbz;

            // Only "1" maps to "已回复" and "0" to "未回复", and null or empty also gives "未回复"; any
            // other non-empty value leaves hfbzdisplay null.
            if (!string.IsNullOrEmpty(entity.hfbz))
            {
                if (entity.hfbz.Equals("1"))
                {
                    this.hfbzdisplay = "已回复";
                }
                else if (entity.hfbz.Equals("0"))
                {
                    this.hfbzdisplay = "未回复";
                }
            }
            else
            {
                this.hfbzdisplay = "未回复";
            }
            this.hfnr = entity.hfnr;
            this.shsj = entity.shsj;
            if (entity.shsj.HasValue)
            {
                this.shsjdisplay = Convert.ToDateTime(entity.shsj).ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                this.shsjdisplay = "";
            }
            this.cjsj = entity.cjsj;
            if (entity.cjsj.HasValue)
            {
                this.cjsjdisplay = Convert.ToDateTime(entity.cjsj).ToString("yyyy/MM/dd HH:mm");
            }
            else
            {
                this.cjsjdisplay = "";
            }
            // Assigns the same list reference, so the entity and its source share one attachment
            // list.
            this.Affiches = entity.Affiches;
        }

        /// <summary>
        /// Carries over zt, nr, tjsj, tjr, tjid, cjsj and Affiches only; Id is 0, lx, lxmc and the
        /// review/reply strings are empty, hfsj and shsj are set to the current time, and no
        /// display field is sent.
        /// </summary>
        public ApiEmployTrain ParseTrain()
        {
            return new ApiEmployTrain()
            {
                Id = 0,
                zt = this.zt,
                nr = this.nr,
                lx = "",
                lxmc = "",
                tjsj = this.tjsj,
                tjr = this.tjr,
                tjid = this.tjid,
                shbz = "",
                shr = "",
                hfsj = DateTime.Now,
                hfr = "",
                hfbz = "",
                hfnr = "",
                shsj = DateTime.Now,
                cjsj = this.cjsj,
                Affiches = Affiches
            };
        }
    }
}
