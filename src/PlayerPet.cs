/*
 * Arranges pet objects in a half circle behind the player, one per equipped pet. Equip, unequip
 * and enable all call SpawnPet with PetManager's equipped list. SpawnPet destroys the current
 * objects under petParent and instantiates a fresh set. The count is clamped between 1 and maxPet,
 * so one pet object appears even when nothing is equipped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro {
    public class PlayerPet : MonoBehaviour
    {
        public Transform petParent;
        public GameObject petObjPrefab;
        public float radius = 3;
        public int maxPet = 8;
        void Start()
        {
            PetManager.I.onEquipPet.AddListener(OnEquipPet);
            PetManager.I.onUnequipPet.AddListener(OnUnequipPet);
        }
        private void OnDestroy() {
            PetManager.I.onEquipPet.RemoveListener(OnEquipPet);
            PetManager.I.onUnequipPet.RemoveListener(OnUnequipPet);
        }
        void OnEnable()
        {
            // Guards against PetManager.I not being assigned yet when this component is enabled.
            if (PetManager.I) {
                SpawnPet(PetManager.I.allEquippedPet);
            }
        }

        public void OnEquipPet(PetData petData) {
            SpawnPet(PetManager.I.allEquippedPet);
        }
        public void OnUnequipPet(PetData petData) {
            SpawnPet(PetManager.I.allEquippedPet);
        }
        public void SpawnPet(List<PetData> allEquippedPet) {
            SpawnPet(allEquippedPet.Count);
            
        }
        public void SpawnPet(int petAmount) {
            // For example, 0 equipped pets still spawns 1, and 10 with maxPet 8 spawns 8.
            petAmount = Mathf.Clamp(petAmount, 1, maxPet);
            foreach (Transform item in petParent) {
                // Destroy takes effect at the end of the frame, so the old children still exist
                // while the new ones are added.
                Destroy(item.gameObject);
            }
            for (var i = 0; i < petAmount; i++)
            {
                var petInstance = Instantiate(petObjPrefab, petParent);
                PositionPet(petInstance.transform, i, petAmount);
            }

        }
        void PositionPet(Transform pet, int index, int totalPets) {

            // A single pet sits straight behind the player. This case also avoids dividing by zero
            // in the spacing below.
            if (totalPets == 1)
            {
                pet.position = transform.position + transform.TransformDirection(Vector3.back * radius);
                pet.rotation = transform.rotation;
                return;
            }
            
            // Pets are spread evenly over 180 degrees. With 3 pets the step is 90, giving angles
            // of -90, 0 and 90: left of, directly behind and right of the player, at radius
            // distance.
            float angle = 180f / (totalPets - 1);
            float angleFromBack = (-90 + angle * index) * Mathf.Deg2Rad;
            float x = Mathf.Sin(angleFromBack) * radius;
            float z = -Mathf.Cos(angleFromBack) * radius;
  
            
            Vector3 localPosition = new Vector3(x, 0, z);
            // TransformDirection rotates the local offset by the player's rotation, so the arc
            // stays behind the player whichever way they face.
            pet.position = transform.position + transform.TransformDirection(localPosition);
            pet.rotation = transform.rotation;
        }
    }
}
