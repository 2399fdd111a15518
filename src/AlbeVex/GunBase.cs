/*
 * Shoot reads the shooter's ActorBase attributes and this gun's GunAttribute, flattens the aim,
 * and spawns each bullet with its AttackBase filled in. Afterwards it shows a short muzzle effect,
 * plays the sound and, for a hero, kicks the hand IK through ShakeGun. Only the newest muzzle
 * effect is kept, because RemoveShootEffect clears the previous one before each new one.
 */
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// The bullets of a gun: each shot spawns bulletNumber bullets at the muzzle along the
    /// shooter's aim, spread by sprayType, carrying the shooter's attack stats.
    /// </summary>
    public class GunBase : MonoBehaviour
    {
        public GameObject bullet;
        public int bulleDes;
        public Transform firePoint;
        public GameObject shootEffect;
        public AudioClip shootSound;
        public int bulletNumber = 1;
        public GunSprayType sprayType = GunSprayType.RandomDir;
        /// <summary>
        /// Degrees of the spread for RandomDir and EqualDir, units apart for Parallel.
        /// </summary>
        public float spray = 0f;
        //后坐力
        public float backPower = 0.05f;
        public float upPower = 5f;
        public float shakeTime = 0.1f;

        private GameObject m_shootEffect;

        public void Shoot(GameObject shooter)
        {
            ActorBase actor = shooter.GetComponent<ActorBase>();
            Hero hero = shooter.GetComponent<Hero>();
            GunAttribute att = GetComponent<GunAttribute>();
            Vector3 dir = shooter.transform.forward;
            // The hero shoots where it aims, which may differ from where the body faces.
            if (hero != null && hero.m_lookdir.magnitude > 0.01f)
            {
                dir = hero.m_lookdir;
            }
            // Dropping y before normalizing keeps every bullet level with the ground.
            dir.y = 0;
            dir.Normalize();
            Vector3 pos = transform.position;
            if (firePoint != null)
            {
                pos = firePoint.position;
            }
            for (int i = 0; i < bulletNumber; i++)
            {
                Vector3 bdir = dir;
                Vector3 bpos = pos;
                if (sprayType == GunSprayType.RandomDir)
                {
                    // RandomDir gives each bullet its own yaw between -spray/2 and spray/2, even
                    // when only one bullet is fired.
                    bdir = Quaternion.Euler(0, Random.Range(-spray / 2, spray / 2), 0) * dir;
                }
                else if (sprayType == GunSprayType.EqualDir && bulletNumber > 1)
                {
                    // EqualDir fans the bullets evenly, e.g. spray 30 with 3 bullets gives -15, 0
                    // and 15 degrees. The bulletNumber > 1 guard avoids dividing by zero.
                    bdir = Quaternion.Euler(0, -spray / 2 + spray * i / (bulletNumber - 1), 0) * dir;
                }
                else if (sprayType == GunSprayType.Parallel && bulletNumber > 1)
                {
                    // Parallel keeps one direction and shifts the starts along dir's right-hand
                    // perpendicular, e.g. spray 1 with 3 bullets gives -0.5, 0 and 0.5 units.
                    bpos += Vector3.Cross(Vector3.up, dir) * (-spray / 2 + spray * i / (bulletNumber - 1));
                }
                GameObject bu = Instantiate(bullet, bpos, Quaternion.LookRotation(bdir));
                AttackBase ab = bu.GetComponent<AttackBase>();
                ab.shooter = shooter;
                ab.shooterLayer = shooter.layer;
                // The stats are copied as floats at spawn time, so later buff changes do not reach
                // bullets already fired.
                ab.shooterDamage = actor.GetActorAttribute(BuffType.Attack);
                // The gun's rate multiplies the shooter's, e.g. 1.0 * 1.2 = 1.2.
                ab.damageRate = actor.GetActorAttribute(BuffType.AttackRate) * att.GetBulletDamage();
                ab.cri = actor.GetActorAttribute(BuffType.Cri);
                ab.cridmg = actor.GetActorAttribute(BuffType.CriDmg);
            }
            if (shootEffect != null)
            {
                RemoveShootEffect();
                m_shootEffect = Instantiate(shootEffect, pos, Quaternion.LookRotation(dir));
                // Parenting makes the flash follow the muzzle during its 0.2 seconds.
                m_shootEffect.transform.SetParent(transform, true);
                Destroy(m_shootEffect, 0.2f);
            }
            if (shootSound != null)
            {
                GameSound.GetIns().PlaySound(shootSound);
            }
            if (hero != null)
            {
                // HandIndex chooses which hand's IK target takes the kick.
                hero.ShakeGun(att.HandIndex, backPower, upPower, shakeTime);
            }
        }

        public void RemoveShootEffect()
        {
            if (m_shootEffect != null)
            {
                Destroy(m_shootEffect);
                m_shootEffect = null;
            }
        }
    }
}
