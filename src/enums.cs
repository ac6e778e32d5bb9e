namespace enums { }
