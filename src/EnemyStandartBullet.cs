/*
 * Enemy projectile whose damage and off-screen cleanup come unchanged from BaseBullet.
 */
using UnityEngine;

public class EnemyStandartBullet : BaseBullet
{
}
