/*
 * Models a comparison with two value slots and an operator dropdown, saved to and restored from
 * ConditionState. It counts as satisfied only when both slots hold values.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class Condition
    : MonoBehaviour, ISatisfiable, IValueContainer {
        public ValueDropSupport value1;
        public ValueDropSupport value2;

        public Dropdown conditionDropdown;

        public ConditionState getConditionState() {
            ConditionState conditionState = new ConditionState();
            // An empty slot leaves the matching state field unset.
            if (value1.hasValue()) {
                conditionState.conditionValue1 = value1.getValueState();
            }
            if (value2.hasValue()) {
                conditionState.conditionValue2 = value2.getValueState();
            }
            conditionState.conditional = getConditional();
            return conditionState;
        }

        public void setConditionState(ConditionState conditionState) {
            if (conditionState != null) {
                value1.setValueState(conditionState.conditionValue1);
                value2.setValueState(conditionState.conditionValue2);
                // Restores the operator by finding the option whose text equals the saved caption.
                // When no option matches, the dropdown keeps its current choice.
                int conditionalIndex = conditionDropdown.options.FindIndex(delegate (Dropdown.OptionData optionData) {
                    return optionData.text.Equals(conditionState.conditional);
                });
                if (conditionalIndex > -1) {
                    conditionDropdown.value = conditionalIndex;
                }
            }
        }
        
		public bool isSatisfied() {
		    return value1.hasValue() && value2.hasValue();
		}

        public void notifyValueDrop(ValueDropSupport valueDropSupport){
        }

        private string getConditional() {
            // The caption shows the selected option's text, which is what setConditionState
            // matches when restoring.
            return conditionDropdown.captionText.text;
        }
        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }
    }
