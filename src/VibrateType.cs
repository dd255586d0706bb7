public enum VibrateType
{
    //---------- Taptic Vibration (only iPhone has it)
    // oldschool heavy vibration
    Heavy = 0,
    // light vibration
    Medium,
    // light vibration for checkbox selection
    Selection,
   }
