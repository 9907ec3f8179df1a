/*
 * Mutable value copy of a foot contact reading, a time plus foot and toes values, that converts to
 * and from FootContact field by field.
 */
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public struct FootContactSample
    {
        float time;
        float toes;
        float foot;

        public float Time { readonly get => time; set => time = value; }
        public float Foot { readonly get => foot; set => foot = value; }
        public float Toes { readonly get => toes; set => toes = value; }

        /// <summary>
        /// Arguments are taken as time, foot, toes, unlike the field order, so positional callers
        /// must pass foot before toes.
        /// </summary>
        public FootContactSample(float time, float foot, float toes)
        {
            this.time = time;
            this.foot = foot;
            this.toes = toes;
        }

        public static FootContactSample FromFootContact(FootContact a)
        {
            return new FootContactSample(
                a.Time,
                a.Foot,
                a.Toes);
        }

        public FootContact ToFootContact() => new FootContact
        {
            Time = Time,
            Foot = Foot,
            Toes = Toes
        };
    }
}
